using UnityEngine;

/// <summary>
/// Test helper: while repeat is on, the pre-level and result screens go on by themselves.
/// </summary>
public class Larry : MonoBehaviour
{
    public static Larry instance;
    public bool repeat;

    void Awake()
    {
        instance = this;
    }
}
