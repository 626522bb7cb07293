// Stand-in of Unity's UnityEngine.Random: seeded pseudo-random numbers (int Range excludes max, float Range and value include it).
namespace UnityEngine
{
    public static class Random
    {
        private static int s_Seed;
        private static System.Random s_Rng = new System.Random(0);

        public static void InitState(int seed)
        {
            s_Seed = seed;
            s_Rng = new System.Random(seed);
        }

        /// <summary>0..1, both included.</summary>
        public static float value { get { return (float)(s_Rng.Next(0, 0x1000001) / (double)0x1000000); } }

        public static float Range(float min, float max) { return min + (max - min) * value; }

        public static int Range(int min, int max) { return min < max ? s_Rng.Next(min, max) : min; }
    }
}
