// Stand-in for Unity's UnityEngine.Random: one seedable System.Random behind Unity's calls.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random rng = new System.Random(0);

        public static void InitState(int seed) { rng = new System.Random(seed); }

        // A float in [0, 1], both ends included.
        public static float value { get { return rng.Next(0, (1 << 24) + 1) / (float)(1 << 24); } }

        // Float range: max included.
        public static float Range(float min, float max) { return min + (max - min) * value; }

        // Int range: max excluded; min when the range is empty.
        public static int Range(int min, int max)
        {
            if (max <= min) return min;
            return rng.Next(min, max);
        }
    }
}
