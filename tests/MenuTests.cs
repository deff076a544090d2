using System;
using UnityEngine;
using UnityEngine.SocialPlatforms.PPrefs;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The menus from the start's clicks: the main menu, the crypt menu and what its buttons open, the achievements,
	/// the leaderboard and the credits.
	/// </summary>
	public class MenuTests
	{
		private const string c_szCrypt = "/Root_LeCryptMenuScreen/LeCryptMenuScreen/";
		private const string c_szProfile = "/Root_ProfileScreenWithClipping/Panel/";
		private const string c_szCredits = "/Root_LeCryptMenuScreen/CreditsPanel/";

		private static void vStartInCrypt()
		{
			TestGame.vStartFresh(200);
			TestGame.vRun("click LeCryptButton", "frames 2");
			Assert.True(TestGame.bSceneEnabled("LeCryptMenuScreen"));
		}

		[Fact]
		public void MainMenuStartsRunAndOpensCrypt()
		{
			TestGame.vStartFresh(200);
			Assert.True(TestGame.bSceneEnabled("Frontend"));
			TestGame.vRun("click LeCryptButton", "frames 2");
			Assert.True(TestGame.bSceneEnabled("LeCryptMenuScreen"));
			// No run while the crypt is open: the start button's collider is off.
			Assert.False(GameObject.Find("StartButton").collider.enabled);
			// The run, loaded behind the menu from the start, waits disabled.
			TestGame.vRun("click StartButton", "frames 2");
			Assert.True(SceneManager.isSceneLoaded("Gameplay") && !TestGame.bSceneEnabled("Gameplay"));
			TestGame.vRun("click " + c_szCrypt + "ExitButton", "frames 2");
			Assert.False(SceneManager.isSceneLoaded("LeCryptMenuScreen"));
			TestGame.vRun("click StartButton", "frames 2");
			Assert.True(TestGame.bSceneEnabled("Gameplay"));
			Assert.False(GameObject.Find("StartButton") && GameObject.Find("StartButton").collider.enabled);

			// A later start has no intro: pressed while the run still loads behind the menu, the start waits for it, so
			// its pools are filled (an effect's pool has no other way to fill).
			TestGame.vRun("focus false");
			TestGame.vRestart(5);
			TestGame.vRun("click StartButton", "frames 100");
			Assert.True(TestGame.bSceneEnabled("Frontend"));
			TestGame.vRun("frames 100");
			Assert.True(TestGame.bSceneEnabled("Gameplay") && !TestGame.bSceneEnabled("Frontend"));
			Assert.NotNull(Recycler.poGetObject("VFXTouchSwipe"));
			Assert.Equal(0, Engine.s_nExceptionCount);
		}

		[Fact]
		public void CryptStoreButtonsOpenTheirTabAndBadgesFollowFlags()
		{
			vStartInCrypt();
			Assert.Equal("New!", TestGame.szText(c_szCrypt + "ClothingButton/New"));
			Assert.True(TestGame.bActive(c_szCrypt + "CharmsButton/New"));
			string[] aszButtons = { "CharmsButton", "ClothingButton", "BancButton", "PowerUpsButton", "UpgradesButton" };
			GeneralStore.eStoreType[] aeTabs = { GeneralStore.eStoreType.Charms, GeneralStore.eStoreType.Clothes, GeneralStore.eStoreType.Bank, GeneralStore.eStoreType.PowerUps, GeneralStore.eStoreType.Upgrades };
			for (int i = 0; i < aszButtons.Length; i++)
			{
				TestGame.vRun("click " + c_szCrypt + aszButtons[i], "frames 3");
				Assert.Equal(aeTabs[i], LeCryptMenuScreen.selectedStore);
				Assert.True(TestGame.bSceneEnabled("GeneralStoreWithClipping"), aszButtons[i]);
				Assert.False(TestGame.bSceneEnabled("Frontend"));
				Assert.False(TestGame.bSceneEnabled("LeCryptMenuScreen"));
				GeneralStore poStore = (GeneralStore)UnityEngine.Object.FindObjectsOfType(typeof(GeneralStore))[0];
				TestGame.vRun("click " + Host.szGetPath(poStore.ExitButton.transform), "frames 3");
				Assert.True(TestGame.bSceneEnabled("LeCryptMenuScreen") && TestGame.bSceneEnabled("Frontend"), aszButtons[i]);
				Assert.False(SceneManager.isSceneLoaded("GeneralStoreWithClipping"));
				// Seeing the charms tab puts its badge away; the clothes badge goes once the clothes tab was seen.
				Assert.False(TestGame.bActive(c_szCrypt + "CharmsButton/New"));
				Assert.Equal(i == 0, TestGame.bActive(c_szCrypt + "ClothingButton/New"));
			}
			// The flags are kept: a new process shows no badge.
			TestGame.vRestart(200);
			TestGame.vRun("click LeCryptButton", "frames 2");
			Assert.False(TestGame.bActive(c_szCrypt + "ClothingButton/New") || TestGame.bActive(c_szCrypt + "CharmsButton/New"));
			Assert.Equal(0, Engine.s_nExceptionCount);
		}

		[Fact]
		public void CryptScreensFilmAndBackKey()
		{
			vStartInCrypt();
			TestGame.vRun("click " + c_szCrypt + "ProfileButton", "frames 2");
			Assert.True(TestGame.bSceneEnabled("ProfileScreenWithClipping"));
			Assert.False(TestGame.bSceneEnabled("Frontend") || TestGame.bSceneEnabled("LeCryptMenuScreen"));
			// The profile's exit goes back to the crypt and puts the profile away.
			TestGame.vRun("click /Root_ProfileScreenWithClipping/ExitButton", "frames 2");
			Assert.True(TestGame.bSceneEnabled("LeCryptMenuScreen") && TestGame.bSceneEnabled("Frontend"));
			Assert.False(TestGame.bSceneEnabled("ProfileScreenWithClipping"));

			// The film: a fade, the intro again (a tap skips it), then the crypt.
			TestGame.vRun("click " + c_szCrypt + "FilmButton", "frames 40");
			Assert.True(TestGame.bSceneEnabled("IntroCinema"));
			Assert.False(TestGame.bSceneEnabled("LeCryptMenuScreen"));
			TestGame.vRun("tap 10 10", "frames 3");
			Assert.False(SceneManager.isSceneLoaded("IntroCinema"));
			Assert.True(TestGame.bSceneEnabled("LeCryptMenuScreen") && TestGame.bSceneEnabled("Frontend"));

			// The back key closes the crypt and gives the start button back.
			TestGame.vRun("key Escape", "frames 2");
			Assert.False(SceneManager.isSceneLoaded("LeCryptMenuScreen"));
			Assert.True(GameObject.Find("StartButton").collider.enabled);
			Assert.Equal(0, Engine.s_nExceptionCount);
		}

		[Fact]
		public void AchievementsShowNameProgressAndEarnedState()
		{
			vStartInCrypt();
			AchievementDefinition poTrees = null;
			SocialManager.vAddAchievementProgressTowardGoal(ref poTrees, EAchievement.LumberJaques, 25.0);
			AchievementDefinition poMob = null;
			SocialManager.vEarnAchievement(ref poMob, EAchievement.WhippingBoy);
			// Half of a 3 s goal is half done, not earned.
			AchievementDefinition poThumb = null;
			SocialManager.vAddAchievementProgressTowardGoal(ref poThumb, EAchievement.UnderYourThumb, 1.5);
			TestGame.vRun("click " + c_szCrypt + "AchievementsButton", "frames 2");
			string szTable = "/Root_AchievementsMenu/AchievementMenu/Table/";
			Assert.Equal("Achievements", TestGame.szText("/Root_AchievementsMenu/AchievementMenu/Title"));
			Assert.Equal(Enum.GetValues(typeof(EAchievement)).Length, GameObject.Find(szTable.TrimEnd('/')).transform.childCount);
			Assert.Equal("Lumber Jaques", TestGame.szText(szTable + "LumberJaques/Name"));
			Assert.Equal("Cut 100 trees.", TestGame.szText(szTable + "LumberJaques/Description"));
			Assert.Equal("25%", TestGame.szText(szTable + "LumberJaques/Progress"));
			Assert.Equal("Whipping Boy", TestGame.szText(szTable + "WhippingBoy/Name"));
			Assert.Equal("Every member of the mob has caught you.", TestGame.szText(szTable + "WhippingBoy/Description"));
			Assert.Equal("Earned", TestGame.szText(szTable + "WhippingBoy/Progress"));
			Assert.Equal("50%", TestGame.szText(szTable + "UnderYourThumb/Progress"));
			Assert.Equal("0%", TestGame.szText(szTable + "BobbingForGarlic/Progress"));
			// Rows are laid out one under the other.
			Assert.True(GameObject.Find(szTable + "WhippingBoy").transform.localPosition.y < GameObject.Find(szTable + "BobbingForGarlic").transform.localPosition.y);
			TestGame.vRun("click /Root_AchievementsMenu/ExitButton", "frames 2");
			Assert.False(SceneManager.isSceneLoaded("AchievementsMenu"));
			Assert.True(TestGame.bSceneEnabled("Frontend") && TestGame.bSceneEnabled("LeCryptMenuScreen"));
			Assert.Equal(0, Engine.s_nExceptionCount);
		}

		[Fact]
		public void LeaderboardListsLocalScoresBestFirst()
		{
			vStartInCrypt();
			// Two other players on the board; the local player keeps only his best.
			PlayerPrefs.SetString("PPrefsSocial.Scores." + Scenes.c_szScoreBoard, "P1|300|" + DateTime.Now.Ticks + ";P2|50|" + DateTime.Now.Ticks);
			foreach (long nScore in new long[] { 300, 1200, 50 })
			{
				SocialManager.ReportScore(Scenes.c_szScoreBoard, nScore);
			}
			TestGame.vRun("click " + c_szCrypt + "ProfileButton", "frames 2");
			Assert.True(Social.localUser.authenticated);
			string szTable = c_szProfile + "LeaderboardMenu/Table/";
			Assert.Equal("Best runs", TestGame.szText(c_szProfile + "LeaderboardMenu/Title"));
			Assert.Equal(3, GameObject.Find(szTable.TrimEnd('/')).transform.childCount);
			string szToday = DateTime.Now.Month + "/" + DateTime.Now.Day + "/" + DateTime.Now.Year;
			string[] aszScores = { "1200", "300", "50" };
			string[] aszNames = { "LocalPlayer", "P1", "P2" };
			for (int i = 0; i < 3; i++)
			{
				string szRow = szTable + "000" + (i + 1) + "/";
				Assert.Equal((i + 1) + ".", TestGame.szText(szRow + "Rank"));
				Assert.Equal(aszScores[i], TestGame.szText(szRow + "Score"));
				Assert.Equal(aszNames[i], TestGame.szText(szRow + "Name"));
				Assert.Equal(szToday, TestGame.szText(szRow + "Date"));
			}
			Assert.True(GameObject.Find(szTable + "0003").transform.localPosition.y < GameObject.Find(szTable + "0001").transform.localPosition.y);
			// Leaving drops the rows; coming back lists the scores again, the player's new best in his row.
			TestGame.vRun("click /Root_ProfileScreenWithClipping/ExitButton", "frames 2");
			SocialManager.ReportScore(Scenes.c_szScoreBoard, 1500);
			TestGame.vRun("click " + c_szCrypt + "ProfileButton", "frames 2");
			Assert.Equal(3, GameObject.Find(szTable.TrimEnd('/')).transform.childCount);
			Assert.Equal("1500", TestGame.szText(szTable + "0001/Score"));

			// The platform's own leaderboard screen: the same list; its exit returns to the main menu.
			SocialManager.ShowLeaderboard();
			Host.vRunFrames(2);
			Assert.Equal("1500", TestGame.szText("/Root_LeaderboardMenu/LeaderboardMenu/Table/0001/Score"));
			TestGame.vRun("click /Root_LeaderboardMenu/ExitButton", "frames 2");
			Assert.False(SceneManager.isSceneLoaded("LeaderboardMenu"));
			Assert.True(TestGame.bSceneEnabled("Frontend"));
			Assert.Equal(0, Engine.s_nExceptionCount);
		}

		[Fact]
		public void CreditsOpenFromTheCryptReadLanguageFileScrollAndStopOnPressAndDrag()
		{
			vStartInCrypt();
			TestGame.vRun("click " + c_szCrypt + "CreditsButton", "frames 3");
			Transform poTable = GameObject.Find(c_szCredits + "Credits/Table").transform;
			// Comment line skipped; "+" headings; a line of dots is a blank spacer.
			Assert.Equal(12, poTable.childCount);
			Assert.Equal("The vampire", poTable.Find("10").GetComponent<UILabel>().text);
			Assert.Equal(" ", poTable.Find("11").GetComponent<UILabel>().text);
			Assert.Equal("Made with", poTable.Find("12").GetComponent<UILabel>().text);
			Assert.Equal("Unity 4", poTable.Find("13").GetComponent<UILabel>().text);
			Assert.StartsWith("Build 2.9.26.0 ", TestGame.szText(c_szCredits + "BuildNumber"));

			// After the slide in, the table scrolls up.
			Host.vRunFrames(30);
			float fY = poTable.localPosition.y;
			Host.vRunFrames(10);
			Assert.True(poTable.localPosition.y > fY);
			// A press stops it; a second after the release it goes on.
			TestGame.vRun("click " + c_szCredits + "Credits");
			fY = poTable.localPosition.y;
			Host.vRunFrames(20);
			Assert.Equal(fY, poTable.localPosition.y);
			Host.vRunFrames(20);
			Assert.True(poTable.localPosition.y > fY);
			// Held and dragged down, it scrolls back.
			GameObject poCredits = GameObject.Find(c_szCredits + "Credits");
			UICamera.lastTouchPosition = new Vector2(100f, 300f);
			poCredits.SendMessage("OnPress", true);
			Host.vRunFrames(1);
			fY = poTable.localPosition.y;
			UICamera.lastTouchPosition = new Vector2(100f, 200f);
			poCredits.SendMessage("OnDrag", Vector2.zero);
			Host.vRunFrames(1);
			Assert.True(poTable.localPosition.y < fY);
			// Back puts them away.
			TestGame.vRun("click " + c_szCredits + "BackButton", "frames 2");
			Assert.False(TestGame.bActive(c_szCredits + "Credits"));
			Assert.Equal(0, Engine.s_nExceptionCount);

			// Another language takes its own file.
			TestGame.vRun("click " + c_szCrypt + "ExitButton", "frames 2");
			Localization.instance.currentLanguage = "French";
			TestGame.vRun("click LeCryptButton", "frames 2", "click " + c_szCrypt + "CreditsButton", "frames 3");
			Assert.Equal("Réalisé avec", TestGame.szText(c_szCredits + "Credits/Table/12"));
		}

		[Fact]
		public void MenuCameraFollowsItsTarget()
		{
			TestGame.vStartFresh(200);
			BatsMenuCamera poCamera = GameObject.Find("Menu Camera").GetComponent<BatsMenuCamera>();
			GameObject poTarget = new GameObject("Target");
			poTarget.transform.position = new Vector3(5f, 7f, 9f);
			poCamera.SetFollowTarget(poTarget.transform);
			Host.vRunFrames(1);
			Assert.Equal(5f, poCamera.transform.position.x);
			Assert.Equal(7f, poCamera.transform.position.y);
			Assert.NotEqual(9f, poCamera.transform.position.z);
		}
	}
}
