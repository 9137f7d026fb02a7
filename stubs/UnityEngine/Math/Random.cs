// Stand-in for Unity: UnityEngine.Random, backed by System.Random with a fixed seed, so runs repeat.
namespace UnityEngine
{
    public static class Random
    {
        const int Steps = 1 << 24;
        static readonly System.Random rng = new System.Random(1);

        // 0..1, both ends included, as in Unity.
        public static float value { get { return rng.Next(Steps + 1) / (float)Steps; } }

        // Both ends included.
        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        // min included, max excluded; min when they are equal.
        public static int Range(int min, int max)
        {
            if (min == max)
                return min;
            return min < max ? min + rng.Next(max - min) : min - rng.Next(min - max);
        }
    }
}
