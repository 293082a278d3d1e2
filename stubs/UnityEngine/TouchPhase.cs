// Stands in for the engine's UnityEngine.TouchPhase (what a finger did this frame).
namespace UnityEngine
{
    public enum TouchPhase
    {
        Began,
        Moved,
        Ended,
        Canceled
    }
}
