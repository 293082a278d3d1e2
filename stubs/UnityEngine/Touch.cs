// Stands in for the engine's UnityEngine.Touch (one finger on the screen, in pixels).
namespace UnityEngine
{
    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }

        public Touch(int _fingerId, TouchPhase _phase, Vector2 _position, Vector2 _deltaPosition)
        {
            fingerId = _fingerId;
            phase = _phase;
            position = _position;
            deltaPosition = _deltaPosition;
        }
    }
}
