using UnityEngine;

/// <summary>
/// Share holder that Interface keeps; nothing is called on it.
/// </summary>
public class HShare : MonoBehaviour
{
}
