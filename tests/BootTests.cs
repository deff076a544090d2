using System;
using System.IO;
using System.Reflection;
using TelreDor;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The start (issue 6): the intro once then the Frontend, progress saved and loaded through PersistentData, the
	/// backup, saving on focus loss, HD or SD atlases, fonts and objects; then the rules of the intro they rest on.
	/// </summary>
	public class BootTests
	{
		// The intro lasts 4 s, 120 frames; the Frontend is up a few frames later.
		private const int c_nIntroFrames = 130;

		private static string szSaveFile(string szExt)
		{
			return Path.Combine(TestGame.s_szDataDir, "levamp" + szExt);
		}

		private static void vBreak(string szFile)
		{
			byte[] abBytes = File.ReadAllBytes(szFile);
			abBytes[abBytes.Length / 2] ^= 0x5a;
			File.WriteAllBytes(szFile, abBytes);
		}

		// The save file's header object, as PersistentData writes it.
		private class SaveObjectData
		{
			public uint SavedObjects = 1;
		}

		// A save file that opens but holds another layout: the header, then an object that is not PersistentData.
		private static void vWriteOtherLayout(string szFile)
		{
			byte[] abKey = (byte[])typeof(PersistentData).GetMethod("GetKey", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
			MarshallFile poFile = new MarshallFile(szFile, MarshallFile.StreamType.STREAM_OUT, abKey);
			poFile.Marshall(new SaveObjectData());
			poFile.Marshall(new SaveObjectData());
			poFile.Finish();
		}

		private class SaveFields
		{
			public string m_szName;
			public int[] m_anCounts;
			public string[] m_aszNames;
			public int m_nLast = 7;
		}

		private static void vAssertAtFrontendWithoutIntro()
		{
			Assert.True(TestGame.bSceneEnabled("Frontend"));
			Assert.False(SceneManager.isSceneLoaded("IntroCinema"));
			Assert.Equal(0, Engine.s_nExceptionCount);
		}

		// Job 1
		[Fact]
		public void TheFirstStartPlaysTheIntroThenTheFrontendAndLaterStartsGoStraightToTheFrontend()
		{
			TestGame.vStartFresh(30);
			Assert.True(TestGame.bSceneEnabled("IntroCinema"));
			Assert.False(SceneManager.isSceneLoaded("Frontend"));

			TestGame.vRun("frames " + c_nIntroFrames);
			Assert.True(TestGame.bSceneEnabled("Frontend"));
			Assert.False(SceneManager.isSceneLoaded("IntroCinema"));
			Assert.False(SceneManager.isSceneLoaded("Init"));
			Assert.NotNull(GameObject.Find("/Root_Frontend/MainMenuScreen/StartButton"));

			// The player leaves the game; every later start skips the intro.
			TestGame.vRun("focus false");
			for (int i = 0; i < 2; ++i)
			{
				TestGame.vRestart(30);
				vAssertAtFrontendWithoutIntro();
			}
		}

		// Job 2
		[Fact]
		public void ProgressIsSavedToTheSaveFileAndItsBackupAndIsThereAfterARestart()
		{
			TestGame.vStartFresh(c_nIntroFrames + 30);
			PersistentData.vAdjustCoins(1234);
			PersistentData.m_CharmCurseCount[(int)ECharmCurse.Rejuvenation] = 3;
			ClothingManager.m_HatsAvailable[(int)EHatType.Hat2] = true;
			PersistentData.m_UpgradeLevelsAcquired[0] = 2;
			// An active mission that keeps its progress between runs.
			int nMission = Array.FindIndex(MissionManager.poGetInstance().m_Missions, poMission => poMission.m_Persistent && poMission.bActive());
			PersistentData.m_MissionProgress[nMission] = 7.5f;
			PersistentData.m_StatsBest[(int)EStat.DistanceTravelled] = 321.5f;
			PersistentData.m_StatsTotal[(int)EStat.DistanceTravelled] = 4321.5f;
			PersistentData.m_TutorialComplete[1] = true;
			PersistentData.nGamesPlayed = 6;
			File.Delete(szSaveFile(".pd"));
			File.Delete(szSaveFile(".ppd"));
			PersistentData.vSave();
			Assert.True(File.Exists(szSaveFile(".pd")));
			Assert.Equal(File.ReadAllBytes(szSaveFile(".pd")), File.ReadAllBytes(szSaveFile(".ppd")));

			// Twice: the start itself saves again (the billing reply), after loading.
			for (int i = 0; i < 2; ++i)
			{
				TestGame.vRestart(30);
				vAssertAtFrontendWithoutIntro();
				Assert.Equal(1234, PersistentData.nCoins);
				Assert.Equal(3, CharmCurseManager.nGetCount(ECharmCurse.Rejuvenation));
				Assert.True(ClothingManager.m_HatsAvailable[(int)EHatType.Hat2]);
				Assert.False(ClothingManager.m_HatsAvailable[(int)EHatType.Hat1]);
				Assert.Equal(2, PersistentData.m_UpgradeLevelsAcquired[0]);
				Assert.Equal(7.5f, PersistentData.m_MissionProgress[nMission]);
				Assert.Equal(321.5f, PersistentData.m_StatsBest[(int)EStat.DistanceTravelled]);
				Assert.Equal(4321.5f, PersistentData.m_StatsTotal[(int)EStat.DistanceTravelled]);
				Assert.True(PersistentData.m_TutorialComplete[1]);
				Assert.Equal(6, PersistentData.nGamesPlayed);
			}

			// Deleting the progress deletes the save and its backup: the next start is a first one.
			PersistentData.vDelete();
			Assert.False(File.Exists(szSaveFile(".pd")) || File.Exists(szSaveFile(".ppd")));
			TestGame.vRestart(30);
			Assert.Equal(0, PersistentData.nCoins);
		}

		// Job 3
		[Fact]
		public void ASaveThatCantBeReadFallsBackToTheBackupAndWithNeitherTheGameStartsFresh()
		{
			TestGame.vStartFresh(c_nIntroFrames + 30);
			PersistentData.vAdjustCoins(500);
			ClothingManager.m_HatsAvailable[(int)EHatType.Hat1] = true;
			PersistentData.vSave();

			vBreak(szSaveFile(".pd"));
			TestGame.vRestart(30);
			vAssertAtFrontendWithoutIntro();
			Assert.Equal(500, PersistentData.nCoins);
			Assert.True(ClothingManager.m_HatsAvailable[(int)EHatType.Hat1]);

			// A save of another layout, and one cut short of a whole 4-byte block: the backup is loaded.
			vWriteOtherLayout(szSaveFile(".pd"));
			TestGame.vRestart(30);
			vAssertAtFrontendWithoutIntro();
			Assert.Equal(500, PersistentData.nCoins);
			byte[] abBackup = File.ReadAllBytes(szSaveFile(".ppd"));
			File.WriteAllBytes(szSaveFile(".pd"), abBackup[..^1]);
			TestGame.vRestart(30);
			vAssertAtFrontendWithoutIntro();
			Assert.Equal(500, PersistentData.nCoins);

			vBreak(szSaveFile(".pd"));
			vBreak(szSaveFile(".ppd"));
			TestGame.vRestart(30);
			Assert.True(TestGame.bSceneEnabled("IntroCinema"));
			Assert.Equal(0, PersistentData.nCoins);
			Assert.False(ClothingManager.m_HatsAvailable[(int)EHatType.Hat1]);
			Assert.Equal(0, Engine.s_nExceptionCount);
		}

		// Job 4
		[Fact]
		public void LosingFocusSavesAndTheAtlasesAndFontsFollowTheScreenWidth()
		{
			TestGame.vStartFresh(c_nIntroFrames + 30);
			PersistentData.vAdjustCoins(250);
			TestGame.vRun("focus false", "focus true");
			Assert.True(TestGame.bSceneEnabled("Frontend"));
			Assert.Equal(0, Engine.s_nExceptionCount);

			// HD from a width of 720 up (DeviceManager's Awake), SD below.
			string[] aszScreens = { "720x480", "640x480" };
			string[] aszSizes = { "HD", "SD" };
			try
			{
				for (int i = 0; i < aszScreens.Length; ++i)
				{
					Environment.SetEnvironmentVariable("GAME_SCREEN", aszScreens[i]);
					TestGame.vRestart(30);
					vAssertAtFrontendWithoutIntro();
					Assert.Equal(250, PersistentData.nCoins);
					UILabel poTitle = GameObject.Find("/Root_Frontend/MainMenuScreen/Title").GetComponent<UILabel>();
					Assert.Equal("Main " + aszSizes[i], poTitle.font.replacement.name);
					Assert.Equal(aszSizes[i] == "HD" ? 32 : 16, poTitle.font.size);
					Assert.Equal("UI " + aszSizes[i], Scenes.s_poAtlas.replacement.name);
				}

				// On SD, DestroyOnSD destroys each object it lists, then itself.
				GameObject poSegment = new GameObject("Segment");
				poSegment.SetActive(false);
				DestroyOnSD poSD = poSegment.AddComponent<DestroyOnSD>();
				poSD.m_DestroyObjects = new GameObject[] { Scenes.poChild("HDGrass", poSegment), Scenes.poChild("HDFlowers", poSegment) };
				poSD.m_DestroyChildren = new GameObject[0];
				poSD.m_DestroyComponent = new string[0];
				poSegment.SetActive(true);
				Host.vRunFrames(5);
				Assert.Equal(0, poSegment.transform.childCount);
				Assert.False(poSD);
			}
			finally
			{
				Environment.SetEnvironmentVariable("GAME_SCREEN", null);
			}
		}

		// The save file's format: a null string or array is written as an empty one; the cipher takes any length.
		[Fact]
		public void TheSaveFormatWritesNullsAsEmptyAndCiphersAnyLength()
		{
			TestGame.vStartFresh(1);
			string szFile = Path.Combine(TestGame.s_szDataDir, "fields");
			byte[] abKey = new byte[16];
			MarshallFile poOut = new MarshallFile(szFile, MarshallFile.StreamType.STREAM_OUT, abKey);
			Assert.True(poOut.Marshall(new SaveFields()));
			poOut.Finish();
			SaveFields poLoaded = new SaveFields();
			poLoaded.m_szName = "Old";
			poLoaded.m_nLast = 0;
			Assert.True(new MarshallFile(szFile, MarshallFile.StreamType.STREAM_IN, abKey).Unmarshall(poLoaded));
			Assert.Equal(string.Empty, poLoaded.m_szName);
			Assert.Empty(poLoaded.m_aszNames);
			Assert.Equal(7, poLoaded.m_nLast);

			byte[] abPlain = { 1, 2, 3, 4, 5, 6 };
			byte[] abCoded = (byte[])abPlain.Clone();
			new MarshallEncrypt(abKey).EncodeBytes(abCoded);
			Assert.NotEqual(abPlain, abCoded);
			new MarshallEncrypt(abKey).DecodeBytes(abCoded);
			Assert.Equal(abPlain, abCoded);
		}

		// The intro: a tap skips it; it counts as seen once it has started, so leaving during it skips it next time;
		// at its end both Init and the intro are unloaded.
		[Fact]
		public void TheIntroIsSkippedByATapAndSeenOnceStarted()
		{
			TestGame.vStartFresh(10);
			Assert.True(TestGame.bSceneEnabled("IntroCinema"));
			// Leaving and coming back keeps the intro on, the menu not loaded over it.
			TestGame.vRun("focus false", "focus true", "frames 5");
			Assert.True(TestGame.bSceneEnabled("IntroCinema") && !SceneManager.isSceneLoaded("Frontend"));

			TestGame.vRun("tap 640 360", "frames 2");
			Assert.True(TestGame.bSceneEnabled("Frontend"));
			Assert.False(SceneManager.isSceneLoaded("IntroCinema"));
			Assert.False(SceneManager.isSceneLoaded("Init"));
			Assert.True(BatsInit.m_bIntroCinemaDone);

			TestGame.vRestart(30);
			vAssertAtFrontendWithoutIntro();
		}

		[Fact]
		public void ABuildThatIsNotGenuineLoadsNoScene()
		{
			Application.s_bGenuineCheckAvailable = true;
			Application.s_bGenuine = false;
			try
			{
				TestGame.vStartFresh(60);
				Assert.True(DeviceManager.genuineTestDone && !DeviceManager.isGenuine);
				Assert.False(SceneManager.isSceneLoaded("Init") || SceneManager.isSceneLoaded("IntroCinema") || SceneManager.isSceneLoaded("Frontend"));
			}
			finally
			{
				Application.s_bGenuineCheckAvailable = false;
				Application.s_bGenuine = true;
			}
		}
	}
}
