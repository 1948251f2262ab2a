// Stand-in for UnityEngine (Unity engine): Random, the engine's seeded random numbers.
using System;

namespace UnityEngine
{
    public static partial class Random
    {
        private static System.Random generator = new System.Random();
        private static int currentSeed = Environment.TickCount;

        public static void InitState(int seed)
        {
            currentSeed = seed;
            generator = new System.Random(seed);
        }

        public static int seed
        {
            get { return currentSeed; }
            set { InitState(value); }
        }

        // Inclusive range 0..1.
        public static float value
        {
            get { return (float)(generator.Next(0, 16777217) / 16777216.0); }
        }

        // Integer range: min inclusive, max exclusive (min when the range is empty).
        public static int Range(int min, int max)
        {
            if (min == max)
            {
                return min;
            }
            if (min < max)
            {
                return (int)(min + (long)(generator.NextDouble() * ((long)max - min)));
            }
            return (int)(max + 1 + (long)(generator.NextDouble() * ((long)min - max)));
        }

        // Float range: both ends inclusive.
        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    Vector3 v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    if (v.sqrMagnitude <= 1f)
                    {
                        return v;
                    }
                }
            }
        }

        public static Vector3 onUnitSphere
        {
            get
            {
                while (true)
                {
                    Vector3 v = insideUnitSphere;
                    if (v.sqrMagnitude > 0.0001f)
                    {
                        return v.normalized;
                    }
                }
            }
        }

        public static Vector2 insideUnitCircle
        {
            get
            {
                while (true)
                {
                    Vector2 v = new Vector2(Range(-1f, 1f), Range(-1f, 1f));
                    if (v.sqrMagnitude <= 1f)
                    {
                        return v;
                    }
                }
            }
        }
    }
}
