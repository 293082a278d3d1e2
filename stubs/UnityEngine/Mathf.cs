// Stands in for the engine's UnityEngine.Mathf (float maths helpers).
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Deg2Rad = PI / 180f;

        public static float Abs(float _f) { return Math.Abs(_f); }
        public static float Pow(float _f, float _p) { return (float)Math.Pow(_f, _p); }
        public static float Cos(float _f) { return (float)Math.Cos(_f); }
        public static int FloorToInt(float _f) { return (int)Math.Floor(_f); }
        public static int CeilToInt(float _f) { return (int)Math.Ceiling(_f); }
        public static int RoundToInt(float _f) { return (int)Math.Round(_f, MidpointRounding.ToEven); }
        public static float Min(float _a, float _b) { return _a < _b ? _a : _b; }
        public static int Min(int _a, int _b) { return _a < _b ? _a : _b; }
        public static float Max(float _a, float _b) { return _a > _b ? _a : _b; }
        public static int Max(int _a, int _b) { return _a > _b ? _a : _b; }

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

        public static float SmoothDamp(float _current, float _target, ref float _velocity, float _smoothTime)
        {
            return SmoothDamp(_current, _target, ref _velocity, _smoothTime, float.PositiveInfinity, Time.deltaTime);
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
