// Stand-in for Unity 4's UnityEngine.Screen: size from GAME_SCREEN ("WIDTHxHEIGHT", default 1280x720).
using System;

namespace UnityEngine
{
	public static class Screen
	{
		private static int s_nWidth;
		private static int s_nHeight;

		public static int width { get { vRead(); return s_nWidth; } }
		public static int height { get { vRead(); return s_nHeight; } }

		private static void vRead()
		{
			// Once read, the size stays fixed until vReset, unlike Unity, where it follows the
			// window's current size.
			if (s_nWidth > 0)
			{
				return;
			}
			s_nWidth = 1280;
			s_nHeight = 720;
			string szSize = Environment.GetEnvironmentVariable("GAME_SCREEN");
			string[] aszParts = string.IsNullOrEmpty(szSize) ? new string[0] : szSize.ToLowerInvariant().Split('x');
			int nWidth;
			int nHeight;
			if (aszParts.Length == 2 && int.TryParse(aszParts[0], out nWidth) && int.TryParse(aszParts[1], out nHeight) && nWidth > 0 && nHeight > 0)
			{
				s_nWidth = nWidth;
				s_nHeight = nHeight;
			}
		}

		// Engine.vReset: read GAME_SCREEN again on next use.
		internal static void vReset()
		{
			s_nWidth = 0;
		}
	}
}
