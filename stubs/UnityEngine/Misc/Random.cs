// Stand-in for the Unity engine: Random (Range: int max excluded, float max included, value).
using System;

namespace UnityEngine
{
	public static class Random
	{
		static readonly System.Random s_Rng = new System.Random();

		public static float value => (float)(s_Rng.Next(0, 0x1000001) / (double)0x1000000);

		public static float Range(float minInclusive, float maxInclusive) => minInclusive + (maxInclusive - minInclusive) * value;

		public static int Range(int minInclusive, int maxExclusive)
		{
			if (maxExclusive <= minInclusive) return minInclusive;
			return s_Rng.Next(minInclusive, maxExclusive);
		}
	}
}
