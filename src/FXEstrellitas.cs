using UnityEngine;

// Scene sets: nothing; create it active so Awake sets instance (Interface.Update calls it every frame).
/// <summary>
/// The menu's background stars; they follow the map's vertical moves at a slower pace.
/// </summary>
public class FXEstrellitas : MonoBehaviour
{
    public static FXEstrellitas instance;
    const float parallax = 0.3f;

    void Awake()
    {
        instance = this;
    }

    public void Move(float _dy)
    {
        transform.position += Vector3.up * _dy * parallax;
    }
}
