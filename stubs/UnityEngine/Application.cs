// Stand-in for Unity 4's UnityEngine.Application (+RuntimePlatform, SystemLanguage): a desktop player whose data
// folder comes from GAME_DATA_DIR and whose level loads run the scene builders registered with Engine.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public static bool s_bGenuineCheckAvailable = false;
		public static bool s_bGenuine = true;

		// The game runs here as a desktop player, so the social code takes its local platform.
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static bool genuineCheckAvailable { get { return s_bGenuineCheckAvailable; } }
		public static bool genuine { get { return s_bGenuine; } }

		// GAME_DATA_DIR, default "data" under the current directory; created when missing.
		public static string persistentDataPath
		{
			get
			{
				string szDir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				szDir = Path.GetFullPath(string.IsNullOrEmpty(szDir) ? Path.Combine(Directory.GetCurrentDirectory(), "data") : szDir);
				Directory.CreateDirectory(szDir);
				return szDir.TrimEnd(Path.DirectorySeparatorChar);
			}
		}

		public static void OpenURL(string szUrl)
		{
			Console.WriteLine("OpenURL: " + szUrl);
		}

		// Levels are only ever added here: the builder runs at the start of the next frame.
		public static void LoadLevel(string szName)
		{
			Engine.poQueueLoad(szName);
		}

		public static void LoadLevelAdditive(string szName)
		{
			Engine.poQueueLoad(szName);
		}

		public static AsyncOperation LoadLevelAdditiveAsync(string szName)
		{
			return Engine.poQueueLoad(szName);
		}
	}

	public enum RuntimePlatform
	{
		Android = 11,
		LinuxPlayer = 13
	}

	public enum SystemLanguage
	{
		English,
		French
	}
}
