// Stand-in for UnityEngine's Random: part of the plain stand-in of the Unity engine.
using System;

namespace UnityEngine
{
    public static class Random
    {
        private static System.Random rng = new System.Random();

        public static float value
        {
            get
            {
                // Next() is in [0, int.MaxValue - 1], so this covers 0..1 inclusive.
                return (float)(rng.Next() / (double)(int.MaxValue - 1));
            }
        }

        public static int Range(int min, int max)
        {
            return max <= min ? min : rng.Next(min, max);
        }

        public static float Range(float min, float max)
        {
            float result = min + (max - min) * value;
            float lo = Math.Min(min, max), hi = Math.Max(min, max);
            return result < lo ? lo : (result > hi ? hi : result);
        }
    }
}
