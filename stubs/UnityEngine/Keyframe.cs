// Stands in for the engine's UnityEngine.Keyframe (one key of an AnimationCurve).
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Keyframe
    {
        public float time;
        public float value;
        public float inTangent;
        public float outTangent;

        public Keyframe(float _time, float _value)
        {
            time = _time;
            value = _value;
            inTangent = 0f;
            outTangent = 0f;
        }
    }
}
