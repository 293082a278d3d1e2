// Stands in for the engine's UnityEngine.Random (random numbers).
using System;

namespace UnityEngine
{
    public static class Random
    {
        private static System.Random rng = new System.Random();

        public static float value { get { return (float)rng.NextDouble(); } }
    }
}
