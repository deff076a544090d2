using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>
	/// Starts the game in this process as the host does, on a data folder of its own; a restart forgets every object and
	/// every static of the game and its stand-ins, keeping the data folder, as a new process would.
	/// </summary>
	public static class TestGame
	{
		public static string s_szDataDir;

		private static readonly Type[] s_aoAssemblyMarkers = { typeof(PersistentData), typeof(UILabel), typeof(GoogleIAB), typeof(FlurryAgent), typeof(UnityEngine.SocialPlatforms.PPrefs.PPrefsSocialPlatform), typeof(Host) };

		// Tests play as a player who has met the run's obstacles: their tutorials, which hold a run still until played,
		// are done; a test of them starts with bRunTutorials.
		private static bool s_bRunTutorials;

		public static void vStartFresh(int nFrames = 60, bool bRunTutorials = false)
		{
			s_bRunTutorials = bRunTutorials;
			s_szDataDir = Path.Combine(Path.GetTempPath(), "game-tests", Path.GetRandomFileName());
			Directory.CreateDirectory(s_szDataDir);
			vRestart(nFrames);
		}

		public static void vRestart(int nFrames = 60)
		{
			Environment.SetEnvironmentVariable("GAME_DATA_DIR", s_szDataDir);
			Engine.vReset();
			foreach (Type oMarker in s_aoAssemblyMarkers)
			{
				foreach (Type oType in oMarker.Assembly.GetTypes())
				{
					vResetStatics(oType.IsGenericTypeDefinition ? null : oType);
				}
			}
			vResetStatics(typeof(Singleton<UnityEngine.SocialPlatforms.PPrefs.PPrefsSocialPlatform>));
			Host.vStart();
			foreach (ETutorialObject eTutorial in new ETutorialObject[] { ETutorialObject.LeWurst, ETutorialObject.LeWurstSuper, ETutorialObject.PumpkinHazard, ETutorialObject.TreeBridge })
			{
				PersistentData.m_TutorialComplete[(int)eTutorial] |= !s_bRunTutorials;
			}
			Host.vRunFrames(nFrames);
		}

		private static void vResetStatics(Type oType)
		{
			if (oType == null)
			{
				return;
			}
			foreach (FieldInfo poField in oType.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (!poField.IsLiteral && !poField.IsInitOnly)
				{
					poField.SetValue(null, poField.FieldType.IsValueType ? Activator.CreateInstance(poField.FieldType) : null);
				}
			}
			if (oType.TypeInitializer != null)
			{
				// Invoke() does not run a type initializer again on .NET Core; a call emitted to it does.
				System.Reflection.Emit.DynamicMethod poRerun = new System.Reflection.Emit.DynamicMethod("Rerun", null, Type.EmptyTypes, oType.Module, true);
				System.Reflection.Emit.ILGenerator poIL = poRerun.GetILGenerator();
				poIL.Emit(System.Reflection.Emit.OpCodes.Call, oType.TypeInitializer);
				poIL.Emit(System.Reflection.Emit.OpCodes.Ret);
				poRerun.Invoke(null, null);
			}
		}

		public static void vRun(params string[] aszCommands)
		{
			foreach (string szCommand in aszCommands)
			{
				Host.bRunCommand(szCommand);
			}
		}

		public static bool bSceneEnabled(string szScene)
		{
			GameObject poRoot = GameObject.Find("/Root_" + szScene);
			return poRoot && poRoot.activeInHierarchy;
		}

		// GameObject.Find finds active objects only.
		public static bool bActive(string szPath)
		{
			return GameObject.Find(szPath) != null;
		}

		public static string szText(string szPath)
		{
			GameObject poLabel = GameObject.Find(szPath);
			Assert.True(poLabel, szPath);
			return poLabel.GetComponent<UILabel>().text;
		}

		public static void vRunUntil(Func<bool> fnDone, int nMaxFrames)
		{
			for (int i = 0; i < nMaxFrames && !fnDone(); i++)
			{
				Engine.vRunFrame();
			}
			Assert.True(fnDone());
		}

		// What fnRun prints.
		public static string szOutput(Action fnRun)
		{
			TextWriter poOld = Console.Out;
			StringWriter poOut = new StringWriter();
			Console.SetOut(poOut);
			try
			{
				fnRun();
			}
			finally
			{
				Console.SetOut(poOld);
			}
			return poOut.ToString();
		}
	}
}
