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

        public int length { get { return keys.Length; } }

        public Keyframe this[int _index] { get { return keys[_index]; } }

        public static AnimationCurve Linear(float _t0, float _v0, float _t1, float _v1)
        {
            float tan = _t1 != _t0 ? (_v1 - _v0) / (_t1 - _t0) : 0f;
            return new AnimationCurve(new Keyframe(_t0, _v0, 0, tan), new Keyframe(_t1, _v1, tan, 0));
        }

        public static AnimationCurve EaseInOut(float _t0, float _v0, float _t1, float _v1)
        {
            return new AnimationCurve(new Keyframe(_t0, _v0), new Keyframe(_t1, _v1));
        }

        public int AddKey(float _time, float _value)
        {
            return AddKey(new Keyframe(_time, _value));
        }

        public int AddKey(Keyframe _key)
        {
            int i = 0;
            while (i < keys.Length && keys[i].time < _key.time) i++;
            Keyframe[] k = new Keyframe[keys.Length + 1];
            Array.Copy(keys, 0, k, 0, i);
            k[i] = _key;
            Array.Copy(keys, i, k, i + 1, keys.Length - i);
            keys = k;
            return i;
        }

        // Hermite interpolation between keys; clamped outside the first and last keys.
        public float Evaluate(float _time)
        {
            if (keys.Length == 0) return 0f;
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
            float m0 = float.IsInfinity(a.outTangent) ? 0f : a.outTangent * dt;
            float m1 = float.IsInfinity(b.inTangent) ? 0f : b.inTangent * dt;
            if (float.IsInfinity(a.outTangent) || float.IsInfinity(b.inTangent)) return a.value;
            return (2 * t3 - 3 * t2 + 1) * a.value + (t3 - 2 * t2 + t) * m0 + (-2 * t3 + 3 * t2) * b.value + (t3 - t2) * m1;
        }
    }
}
