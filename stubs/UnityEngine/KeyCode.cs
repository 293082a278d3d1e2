// Stands in for the engine's UnityEngine.KeyCode (only the keys the game reads; Escape is the
// Android back button).
namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Return = 13,
        Escape = 27,
        Space = 32
    }
}
