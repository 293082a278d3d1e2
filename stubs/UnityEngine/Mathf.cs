// Stands in for the engine's UnityEngine.Mathf (float maths helpers).
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Deg2Rad = PI / 180f;
        public const float Rad2Deg = 180f / PI;
        public const float Infinity = float.PositiveInfinity;
        public const float NegativeInfinity = float.NegativeInfinity;
        public static readonly float Epsilon = float.Epsilon;

        public static float Abs(float _f) { return Math.Abs(_f); }
        public static int Abs(int _i) { return Math.Abs(_i); }
        public static float Sign(float _f) { return _f >= 0f ? 1f : -1f; }
        public static float Sqrt(float _f) { return (float)Math.Sqrt(_f); }
        public static float Pow(float _f, float _p) { return (float)Math.Pow(_f, _p); }
        public static float Exp(float _f) { return (float)Math.Exp(_f); }
        public static float Log(float _f) { return (float)Math.Log(_f); }
        public static float Log10(float _f) { return (float)Math.Log10(_f); }
        public static float Sin(float _f) { return (float)Math.Sin(_f); }
        public static float Cos(float _f) { return (float)Math.Cos(_f); }
        public static float Tan(float _f) { return (float)Math.Tan(_f); }
        public static float Asin(float _f) { return (float)Math.Asin(_f); }
        public static float Acos(float _f) { return (float)Math.Acos(_f); }
        public static float Atan(float _f) { return (float)Math.Atan(_f); }
        public static float Atan2(float _y, float _x) { return (float)Math.Atan2(_y, _x); }
        public static float Floor(float _f) { return (float)Math.Floor(_f); }
        public static float Ceil(float _f) { return (float)Math.Ceiling(_f); }
        public static float Round(float _f) { return (float)Math.Round(_f, MidpointRounding.ToEven); }
        public static int FloorToInt(float _f) { return (int)Math.Floor(_f); }
        public static int CeilToInt(float _f) { return (int)Math.Ceiling(_f); }
        public static int RoundToInt(float _f) { return (int)Math.Round(_f, MidpointRounding.ToEven); }
        public static float Min(float _a, float _b) { return _a < _b ? _a : _b; }
        public static int Min(int _a, int _b) { return _a < _b ? _a : _b; }
        public static float Max(float _a, float _b) { return _a > _b ? _a : _b; }
        public static int Max(int _a, int _b) { return _a > _b ? _a : _b; }

        public static float Min(params float[] _values)
        {
            float m = _values.Length > 0 ? _values[0] : 0f;
            for (int i = 1; i < _values.Length; i++) if (_values[i] < m) m = _values[i];
            return m;
        }

        public static float Max(params float[] _values)
        {
            float m = _values.Length > 0 ? _values[0] : 0f;
            for (int i = 1; i < _values.Length; i++) if (_values[i] > m) m = _values[i];
            return m;
        }

        public static float Clamp(float _v, float _min, float _max)
        {
            if (_v < _min) return _min;
            if (_v > _max) return _max;
            return _v;
        }

        public static int Clamp(int _v, int _min, int _max)
        {
            if (_v < _min) return _min;
            if (_v > _max) return _max;
            return _v;
        }

        public static float Clamp01(float _v) { return Clamp(_v, 0f, 1f); }

        public static float Lerp(float _a, float _b, float _t) { return _a + (_b - _a) * Clamp01(_t); }
        public static float LerpUnclamped(float _a, float _b, float _t) { return _a + (_b - _a) * _t; }

        public static float InverseLerp(float _a, float _b, float _v)
        {
            if (_a == _b) return 0f;
            return Clamp01((_v - _a) / (_b - _a));
        }

        public static float MoveTowards(float _current, float _target, float _maxDelta)
        {
            if (Math.Abs(_target - _current) <= _maxDelta) return _target;
            return _current + Sign(_target - _current) * _maxDelta;
        }

        public static float Repeat(float _t, float _length) { return Clamp(_t - Floor(_t / _length) * _length, 0f, _length); }

        public static float PingPong(float _t, float _length)
        {
            _t = Repeat(_t, _length * 2f);
            return _length - Abs(_t - _length);
        }

        public static bool Approximately(float _a, float _b)
        {
            return Abs(_b - _a) < Max(1e-6f * Max(Abs(_a), Abs(_b)), Epsilon * 8f);
        }

        public static float SmoothDamp(float _current, float _target, ref float _velocity, float _smoothTime)
        {
            return SmoothDamp(_current, _target, ref _velocity, _smoothTime, float.PositiveInfinity, Time.deltaTime);
        }

        public static float SmoothDamp(float _current, float _target, ref float _velocity, float _smoothTime, float _maxSpeed)
        {
            return SmoothDamp(_current, _target, ref _velocity, _smoothTime, _maxSpeed, Time.deltaTime);
        }

        // The engine's critically damped spring.
        public static float SmoothDamp(float _current, float _target, ref float _velocity, float _smoothTime, float _maxSpeed, float _deltaTime)
        {
            _smoothTime = Max(0.0001f, _smoothTime);
            float omega = 2f / _smoothTime;
            float x = omega * _deltaTime;
            float exp = 1f / (1f + x + 0.48f * x * x + 0.235f * x * x * x);
            float change = _current - _target;
            float originalTo = _target;
            float maxChange = _maxSpeed * _smoothTime;
            change = Clamp(change, -maxChange, maxChange);
            _target = _current - change;
            float temp = (_velocity + omega * change) * _deltaTime;
            _velocity = (_velocity - omega * temp) * exp;
            float output = _target + (change + temp) * exp;
            if (originalTo - _current > 0f == output > originalTo)
            {
                output = originalTo;
                _velocity = (output - originalTo) / _deltaTime;
            }
            return output;
        }
    }
}
