// Stands in for the engine's UnityEngine.KeyCode (only the keys the game reads; Escape is the
// Android back button).
namespace UnityEngine
{
    public enum KeyCode
    {
        Escape = 27
    }
}
