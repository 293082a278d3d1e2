using UnityEngine;

/// <summary>
/// Helpers for AS_CoroutineCaller.
/// </summary>
public static class AS_Methods
{
    /// <summary>
    /// Destroys the object that the component is on.
    /// </summary>
    public static void Destroy(Component _caller)
    {
        Object.Destroy(_caller.gameObject);
    }
}
