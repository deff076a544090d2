using System;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>
	/// After a run: the AAR screen and its leaderboard, the achievements earned in a run, what is kept across restarts,
	/// and the rules of stats, ranks and achievement progress (the Startup scene's StatManager, RankManager and
	/// SocialManager with their data).
	/// </summary>
	public class AfterRunTests
	{
		private const string c_szScores = "PPrefsSocial.Scores." + Scenes.c_szScoreBoard;

		private static void vRunToAAR()
		{
			for (int i = 0; i < 20000 && !TestGame.bSceneEnabled("AAR"); i++)
			{
				Engine.vRunFrame();
			}
			Assert.True(TestGame.bSceneEnabled("AAR"));
		}

		private static string szGet(string szKey)
		{
			return Localization.instance.Get(szKey);
		}

		private static string szOutput(params string[] aszCommands)
		{
			return TestGame.szOutput(() => TestGame.vRun(aszCommands));
		}

		private static Stat poStat(EStat eStat)
		{
			return StatManager.poGetStat(eStat);
		}

		[Fact]
		public void TheAARShowsTheRunAndLeadsOn()
		{
			TestGame.vStartFresh(200);
			TestGame.vRun("click StartButton", "frames 30");
			// The run's missions, done, give their points when it ends: 3 points make the first rank (1+1+1).
			MissionManager.vDebugCompleteAllActiveMissions();
			vRunToAAR();
			Stat poDistance = poStat(EStat.DistanceTravelled);
			Assert.True(poDistance.fGetSessionValue() > 0.0f);
			Assert.Equal(((int)poStat(EStat.Score).fGetSessionValue()).ToString(), TestGame.szText("/Root_AAR/AARScreen/Score/Label"));
			// Signed in, the line under the score is one of the grounded texts.
			Assert.Contains(TestGame.szText("/Root_AAR/AARScreen/UnderScoreLabel"), new string[] { szGet("AAR_Grounded_01"), szGet("AAR_Grounded_02"), szGet("AAR_Grounded_03") });
			TestGame.vRun("frames 2");
			Assert.Equal(1, RankManager.nGetRank());

			// First visit: the buttons wait for the store tutorial, which a tap ends.
			Assert.Contains("No button to click", szOutput("click ShareButton"));
			TestGame.vRun("frames 40");
			Assert.NotNull(GameObject.Find("/Root_AAR/AARScreen/StoreTutorialPrompt(Clone)"));
			TestGame.vRun("tap 640 360", "frames 2");
			Assert.True(TutorialManager.bTutorialComplete(ETutorialObject.Store));
			Assert.Null(GameObject.Find("/Root_AAR/AARScreen/StoreTutorialPrompt(Clone)"));

			string szUrl = szGet("FacebookPostDescription").Replace("<P>", TestGame.szText("/Root_AAR/AARScreen/Score/Label")).Replace(" ", "%20");
			string szShare = szOutput("click ShareButton");
			Assert.Contains("OpenURL: https://www.facebook.com/dialog/feed?", szShare);
			Assert.Contains("description=" + szUrl, szShare);

			// Restart: a new run; its end brings the AAR back, with no tutorial this time.
			TestGame.vRun("click RestartButton", "frames 2");
			Assert.True(TestGame.bSceneEnabled("Gameplay"));
			Assert.False(TestGame.bSceneEnabled("AAR"));
			vRunToAAR();
			TestGame.vRun("frames 40");
			Assert.Null(GameObject.Find("/Root_AAR/AARScreen/StoreTutorialPrompt(Clone)"));

			// The crypt menu: a fade, then the main menu opening the crypt.
			TestGame.vRun("click LeCryptButton", "frames 90");
			Assert.False(TestGame.bSceneEnabled("AAR"));
			Assert.True(TestGame.bSceneEnabled("Frontend"));
			Assert.True(TestGame.bSceneEnabled("LeCryptMenuScreen"));
			Assert.Equal(0, Engine.s_nExceptionCount);
		}

		[Fact]
		public void TheAARReportsTheBestScoreAndListsTheTopFive()
		{
			// Before the sign-in (the intro is still on), an improved score shows the high-score text, and the board (still
			// Google Play's, which fails here) shows no rows.
			TestGame.vStartFresh(5);
			Assert.False(SocialManager.authenticationComplete);
			Stat poScore = null;
			StatManager.vAdjustStat(ref poScore, EStat.Score, 350.0f);
			SceneManager.LoadScene("AAR");
			TestGame.vRun("frames 3");
			Assert.Equal(szGet("AAR_HighScore"), TestGame.szText("/Root_AAR/AARScreen/UnderScoreLabel"));
			Assert.Empty(GameObject.Find("/Root_AAR/AARScreen/Leaderboard/FriendsList").GetComponentsInChildren<UILabel>());

			TestGame.vRun("frames 200");
			Assert.True(SocialManager.authenticationComplete);
			Assert.Equal(SocialManager.ESocialPlatform.Local, SocialManager.ePlatform);
			string szOthers = string.Empty;
			for (int i = 1; i <= 6; i++)
			{
				szOthers += (i > 1 ? ";" : "") + "P" + i + "|" + (i * 100) + "|" + DateTime.Now.Ticks;
			}
			PlayerPrefs.SetString(c_szScores, szOthers);
			SceneManager.EnableScene("AAR");
			TestGame.vRun("frames 5");
			Assert.NotEqual(szGet("AAR_HighScore"), TestGame.szText("/Root_AAR/AARScreen/UnderScoreLabel"));

			UILabel[] apoLabels = GameObject.Find("/Root_AAR/AARScreen/Leaderboard/FriendsList").GetComponentsInChildren<UILabel>();
			string szDate = " (" + DateTime.Now.Month + "/" + DateTime.Now.Day + ")";
			string[] aszExpected = { "1", "P6" + szDate, "600", "2", "P5" + szDate, "500", "3", "P4" + szDate, "400",
				"4", "LocalPlayer" + szDate, "350", "5", "P3" + szDate, "300" };
			Assert.Equal(aszExpected, Array.ConvertAll(apoLabels, poLabel => poLabel.text));

			// A better run: the board keeps the player once, with the better score.
			StatManager.vResetLevel();
			StatManager.vAdjustStat(ref poScore, EStat.Score, 450.0f);
			SceneManager.EnableScene("AAR");
			TestGame.vRun("frames 5");
			apoLabels = GameObject.Find("/Root_AAR/AARScreen/Leaderboard/FriendsList").GetComponentsInChildren<UILabel>();
			aszExpected = new string[] { "1", "P6" + szDate, "600", "2", "P5" + szDate, "500", "3", "LocalPlayer" + szDate, "450",
				"4", "P4" + szDate, "400", "5", "P3" + szDate, "300" };
			Assert.Equal(aszExpected, Array.ConvertAll(apoLabels, poLabel => poLabel.text));
			Assert.Equal(0, Engine.s_nExceptionCount);
		}

		[Fact]
		public void AnAchievementEarnedInARunIsKept()
		{
			TestGame.vStartFresh(200);
			TestGame.vRun("click StartButton");
			// A run long enough for "Let's Be Franc" (100 m with every coin): his health is kept up until it is earned.
			AchievementDefinition poFranc = SocialManager.poGetAchievementDefinition(EAchievement.LetsBeFranc);
			for (int i = 0; i < 20000 && !poFranc.bCompleted(); i++)
			{
				if (LeVamp.poGetHealth())
				{
					LeVamp.poGetHealth().vSetHealth(LeVamp.poGetHealth().fGetMaxHealth());
				}
				Engine.vRunFrame();
			}
			Assert.True(poFranc.bCompleted());
			vRunToAAR();

			TestGame.vRestart(200);
			Assert.Equal(100.0, SocialManager.poGetAchievementDefinition(EAchievement.LetsBeFranc).fGetProgress());
			Assert.Equal(0, Engine.s_nExceptionCount);
		}

		[Fact]
		public void AStatKeepsItsBestRunAndAddsUpItsTotal()
		{
			TestGame.vStartFresh(200);
			Stat poKills = null;
			StatManager.vAdjustStat(ref poKills, EStat.LeWurstKilled, 5.0f);
			StatManager.vSetStat(ref poKills, EStat.LeWurstKilled, 3.0f);
			StatManager.vAdjustStat(ref poKills, EStat.LeWurstKilled, -2.0f);
			Assert.Equal(new float[] { 5.0f, 5.0f, 5.0f }, new float[] { poKills.fGetSessionValue(), poKills.fGetBestValue(), poKills.fGetTotalValue() });
			Assert.True(poKills.m_bImproved);
			Assert.Equal("Creatures", poKills.m_CategoryText);

			// A new run: the session starts again; matching the best is no improvement, beating it is.
			StatManager.vResetLevel();
			StatManager.vSetStat(ref poKills, EStat.LeWurstKilled, 5.0f);
			Assert.False(poKills.m_bImproved);
			Assert.Equal(new float[] { 5.0f, 5.0f, 10.0f }, new float[] { poKills.fGetSessionValue(), poKills.fGetBestValue(), poKills.fGetTotalValue() });
			StatManager.vAdjustStat(ref poKills, EStat.LeWurstKilled, 1.0f);
			Assert.True(poKills.m_bImproved);
			Assert.Equal(new float[] { 6.0f, 6.0f, 11.0f }, new float[] { poKills.fGetSessionValue(), poKills.fGetBestValue(), poKills.fGetTotalValue() });
			// The run's count goes to Flurry at the AAR, one event a unit; purchases one event each, with their kind.
			Assert.Equal(6, Array.FindAll(TestGame.szOutput(StatManager.vFlurrySession).Split('\n'), szLine => szLine.Trim() == "Flurry: event LeWurstKilled").Length);
			Stat poCharm = null;
			Assert.Contains("Flurry: event Purchase {Item=PurchasedCharm}", TestGame.szOutput(() => StatManager.vAdjustStat(ref poCharm, EStat.PurchasedCharm, 1.0f)));
		}

		[Fact]
		public void RanksRiseAtTheSumOfTheirMissionValues()
		{
			TestGame.vStartFresh(200);
			RankManager.vInitPersistentData();
			Assert.Equal(new int[] { 1, 1, 1, 1, 1, 2 }, Array.ConvertAll(new int[6], n => nNextMissionValue()));
			RankManager.vAddPoints(2);
			Assert.Equal(0, RankManager.nGetRank());
			RankManager.vAddPoints(-5);
			Assert.Equal(2, RankManager.nGetPoints());
			// 3 points make Chevalier; 4 + 5 more rise two ranks at once, the rest stays.
			string szFlurryOut = TestGame.szOutput(() => RankManager.vAddPoints(1 + 4 + 5 + 2));
			Assert.Equal(3, RankManager.nGetRank());
			Assert.Equal(2, RankManager.nGetPoints());
			Assert.Contains("RankIncreased {Rank=3}", szFlurryOut);
			Assert.Equal(2, RankManager.nGetNextMissionValue());
			// Past the last rank the table starts again.
			Assert.Equal(RankManager.szGetRank(0), RankManager.szGetRank(8));
		}

		private static int nNextMissionValue()
		{
			int nValue = RankManager.nGetNextMissionValue();
			RankManager.vAdvanceMission();
			return nValue;
		}

		[Fact]
		public void AchievementProgressRunsUpToItsGoal()
		{
			TestGame.vStartFresh(10);
			// Before signing in, progress is kept.
			AchievementDefinition poLumber = null;
			SocialManager.vAddAchievementProgressTowardGoal(ref poLumber, EAchievement.LumberJaques, 10.0);
			Assert.Equal(10.0, poLumber.fGetProgress());

			// Signing in reports the progress made before it.
			TestGame.vRun("frames 200");
			Assert.Equal("gamecircle_LumberJaques|10", PlayerPrefs.GetString("PPrefsSocial.Achievements", string.Empty));
			SocialManager.vAddAchievementProgressTowardGoal(ref poLumber, EAchievement.LumberJaques, 30.0);
			Assert.Equal(40.0, poLumber.fGetProgress());
			Assert.False(poLumber.bCompleted());

			// Past the goal it stops at 100%, and is unlocked once.
			string szOut = TestGame.szOutput(() => SocialManager.vAddAchievementProgressTowardGoal(ref poLumber, EAchievement.LumberJaques, 70.0));
			szOut += TestGame.szOutput(() => SocialManager.vEarnAchievement(ref poLumber, EAchievement.LumberJaques));
			Assert.Equal(100.0, poLumber.fGetProgress());
			Assert.True(poLumber.bCompleted());
			Assert.Single(szOut.Split('\n'), szLine => szLine.Contains("AchievementUnlocked.2 {Achievement=LumberJaques}"));

			// A goal in seconds: half of UnderYourThumb's 3 s is half of it.
			AchievementDefinition poThumb = null;
			SocialManager.vAddAchievementProgressTowardGoal(ref poThumb, EAchievement.UnderYourThumb, 1.5);
			Assert.Equal(50.0, poThumb.fGetProgress(), 6);
		}
	}
}
