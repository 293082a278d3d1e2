// Stands in for the engine's UnityEngine.Random (random numbers).
using System;

namespace UnityEngine
{
    public static class Random
    {
        private static System.Random rng = new System.Random();

        public static float value { get { return (float)rng.NextDouble(); } }

        // Max inclusive for floats, exclusive for ints, as the engine does.
        public static float Range(float _min, float _max)
        {
            return _min + (float)rng.NextDouble() * (_max - _min);
        }

        public static int Range(int _min, int _max)
        {
            if (_max <= _min) return _min;
            return rng.Next(_min, _max);
        }

        public static void InitState(int _seed)
        {
            rng = new System.Random(_seed);
        }
    }
}
