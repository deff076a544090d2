// Stand-in for Unity 4's UnityEngine.Random: seeded by GAME_SEED when set (else by the clock).
using System;

namespace UnityEngine
{
	public static class Random
	{
		private static System.Random s_oRandom = oCreate();

		// Float range: both ends included, as in Unity.
		public static float Range(float fMin, float fMax)
		{
			return fMin + (fMax - fMin) * value;
		}

		// Int range: the maximum is excluded; an empty range gives fMin.
		public static int Range(int nMin, int nMax)
		{
			return nMax <= nMin ? nMin : s_oRandom.Next(nMin, nMax);
		}

		public static float value { get { return (float)(s_oRandom.Next(0, 16777217) / 16777216.0); } }

		internal static void vReset()
		{
			s_oRandom = oCreate();
		}

		private static System.Random oCreate()
		{
			int nSeed;
			string szSeed = Environment.GetEnvironmentVariable("GAME_SEED");
			return !string.IsNullOrEmpty(szSeed) && int.TryParse(szSeed, out nSeed) ? new System.Random(nSeed) : new System.Random();
		}
	}
}
