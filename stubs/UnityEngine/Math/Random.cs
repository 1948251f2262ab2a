// Stand-in for UnityEngine (Unity engine): Random, the engine's seeded random numbers.

namespace UnityEngine
{
    public static partial class Random
    {
        /// <summary>
        /// The numbers come from System.Random, whose sequence differs from Unity's own generator,
        /// so runs never reproduce Unity's values.
        /// </summary>
        private static System.Random generator = new System.Random();

        public static float value
        {
            get { return (float)(generator.Next(0, 16777217) / 16777216.0); }
        }

        // max exclusive; min when the range is empty.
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
    }
}
