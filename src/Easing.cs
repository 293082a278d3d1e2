using UnityEngine;

/// <summary>
/// Easing curves for t in 0..1: each In and Out gives 0 at 0 and 1 at 1. In(t) is 1 - Out(1 - t).
/// The elastic ones overshoot 1 as many times as their number, fading out toward the end.
/// </summary>
public static class Easing
{
    public static class Bounce
    {
        public static float In(float _t)
        {
            return 1f - Out(1f - _t);
        }

        public static float Out(float _t)
        {
            // Four parabolic hops, each lower than the last, the last one landing at t = 1.
            if (_t < 1f / 2.75f)
            {
                return 7.5625f * _t * _t;
            }
            if (_t < 2f / 2.75f)
            {
                _t -= 1.5f / 2.75f;
                return 7.5625f * _t * _t + 0.75f;
            }
            if (_t < 2.5f / 2.75f)
            {
                _t -= 2.25f / 2.75f;
                return 7.5625f * _t * _t + 0.9375f;
            }
            _t -= 2.625f / 2.75f;
            return 7.5625f * _t * _t + 0.984375f;
        }
    }

    public static class Elastic2
    {
        public static float In(float _t)
        {
            return 1f - Out(1f - _t);
        }

        public static float Out(float _t)
        {
            return ElasticOut(_t, 2);
        }
    }

    public static class Elastic3
    {
        public static float In(float _t)
        {
            return 1f - Out(1f - _t);
        }

        public static float Out(float _t)
        {
            return ElasticOut(_t, 3);
        }
    }

    public static class Elastic4
    {
        public static float In(float _t)
        {
            return 1f - Out(1f - _t);
        }

        public static float Out(float _t)
        {
            return ElasticOut(_t, 4);
        }
    }

    public static class Elastic5
    {
        public static float In(float _t)
        {
            return 1f - Out(1f - _t);
        }

        public static float Out(float _t)
        {
            return ElasticOut(_t, 5);
        }
    }

    public static class Quadratic
    {
        public static float In(float _t)
        {
            return _t * _t;
        }

        public static float Out(float _t)
        {
            return 1f - In(1f - _t);
        }
    }

    public static class Quartic
    {
        public static float In(float _t)
        {
            return _t * _t * _t * _t;
        }

        public static float Out(float _t)
        {
            return 1f - In(1f - _t);
        }
    }

    /// <summary>
    /// A cosine of _swings periods under a decaying envelope that is 1 at t = 0 and 0 at t = 1.
    /// </summary>
    static float ElasticOut(float _t, int _swings)
    {
        float envelope = Mathf.Pow(2f, -10f * _t) * (1f - _t);
        return 1f - envelope * Mathf.Cos(2f * Mathf.PI * _swings * _t);
    }
}
