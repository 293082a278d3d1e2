// Stands in for the engine's UnityEngine.AnimationCurve (keys evaluated by time).
using System;

namespace UnityEngine
{
    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys;

        public AnimationCurve()
        {
            keys = new Keyframe[0];
        }

        public AnimationCurve(params Keyframe[] _keys)
        {
            keys = _keys ?? new Keyframe[0];
        }

        // Hermite interpolation between keys; clamped outside the first and last keys.
        public float Evaluate(float _time)
        {
            if (keys.Length == 0) return 0f;
            // Wrap modes and tangent weights are ignored, so times beyond the ends always clamp,
            // unlike Unity, which honours preWrapMode and postWrapMode.
            if (_time <= keys[0].time) return keys[0].value;
            Keyframe last = keys[keys.Length - 1];
            if (_time >= last.time) return last.value;
            int i = 1;
            while (keys[i].time < _time) i++;
            Keyframe a = keys[i - 1];
            Keyframe b = keys[i];
            float dt = b.time - a.time;
            if (dt <= 0f) return b.value;
            float t = (_time - a.time) / dt;
            float t2 = t * t;
            float t3 = t2 * t;
            if (float.IsInfinity(a.outTangent) || float.IsInfinity(b.inTangent)) return a.value;
            float m0 = a.outTangent * dt;
            float m1 = b.inTangent * dt;
            return (2 * t3 - 3 * t2 + 1) * a.value + (t3 - 2 * t2 + t) * m0 + (-2 * t3 + 3 * t2) * b.value + (t3 - t2) * m1;
        }
    }
}
