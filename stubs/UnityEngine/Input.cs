// Stands in for the engine's UnityEngine.Input: the touches, mouse position and keys of the
// current frame, as EngineDriver set them.
namespace UnityEngine
{
    public static class Input
    {
        public static Touch[] touches { get { return (Touch[])EngineDriver.frameTouches.Clone(); } }
        public static Vector3 mousePosition { get { return EngineDriver.mousePosition; } }

        public static bool GetKeyDown(KeyCode _key)
        {
            return EngineDriver.keysNow.Contains(_key);
        }
    }
}
