// Stands in for the engine's UnityEngine.Input: the touches, mouse position and keys of the
// current frame, as EngineDriver set them.
namespace UnityEngine
{
    public static class Input
    {
        public static Touch[] touches { get { return (Touch[])EngineDriver.frameTouches.Clone(); } }
        public static int touchCount { get { return EngineDriver.frameTouches.Length; } }
        public static Vector3 mousePosition { get { return EngineDriver.mousePosition; } }
        public static bool multiTouchEnabled = true;

        public static Touch GetTouch(int _index)
        {
            return EngineDriver.frameTouches[_index];
        }

        public static bool GetKeyDown(KeyCode _key)
        {
            return EngineDriver.keysNow.Contains(_key);
        }
    }
}
