using UnityEngine;

/// <summary>
/// An object of its own to run coroutines on, for static code; AS_Methods.Destroy removes it.
/// </summary>
public class AS_CoroutineCaller : MonoBehaviour
{
    public static AS_CoroutineCaller Create()
    {
        GameObject go = new GameObject("AS_CoroutineCaller");
        return go.AddComponent<AS_CoroutineCaller>();
    }
}
