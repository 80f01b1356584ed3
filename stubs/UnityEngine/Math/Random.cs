// Stand-in for the Unity engine (UnityEngine): Random, a seedable generator with Unity's ranges.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random generator = new System.Random();

		public static void InitState(int seed)
		{
			generator = new System.Random(seed);
		}

		static uint NextUInt()
		{
			return (uint)generator.NextInt64(0, 1L << 32);
		}

		// 0..1, both ends included, as in Unity.
		public static float value => (float)(NextUInt() / (double)uint.MaxValue);

		// min..max, both ends included.
		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		// min included, max excluded; min when they are equal; (max..min] when max < min, as in Unity.
		public static int Range(int min, int max)
		{
			if (min < max)
				return (int)(min + (long)(NextUInt() % (ulong)((long)max - min)));
			if (min > max)
				return (int)(min - (long)(NextUInt() % (ulong)((long)min - max)));
			return min;
		}
	}
}
