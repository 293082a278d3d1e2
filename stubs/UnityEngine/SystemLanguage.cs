// Stands in for the engine's UnityEngine.SystemLanguage (the device's language; only the game's three).
namespace UnityEngine
{
    public enum SystemLanguage
    {
        English = 10
    }
}
