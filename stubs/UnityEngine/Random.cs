// Stand-in for UnityEngine's Random (the engine is not available here): one System.Random behind it,
// re-seeded whenever `seed` is set, so a run can be repeated.
namespace UnityEngine
{
    public static class Random
    {
        static int mSeed = System.Environment.TickCount;
        static System.Random mRandom = new System.Random(mSeed);

        public static int seed
        {
            get { return mSeed; }
            set { mSeed = value; mRandom = new System.Random(value); }
        }

        // min inclusive, max exclusive; min when the range is empty.
        public static int Range(int min, int max)
        {
            return max > min ? mRandom.Next(min, max) : min;
        }

        // Both ends inclusive.
        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        // A number in [0, 1], both ends included.
        public static float value
        {
            get { return (float)(mRandom.Next(0, int.MaxValue) / (double)(int.MaxValue - 1)); }
        }
    }
}
