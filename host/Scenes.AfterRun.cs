// After a run: the stats, ranks and achievements of the Startup scene's managers, and the AAR scene; the tutorials.
using UnityEngine;

public static partial class Scenes
{
	public const string c_szScoreBoard = "leaderboard_best_score";

	// One Stat per EStat, with its Flurry counting (per unit, per purchase, or per run at the AAR), its category (Running
	// unless named); the best score's board.
	static partial void vSetupStats(StatManager poManager)
	{
		EStat[] aeStats = (EStat[])System.Enum.GetValues(typeof(EStat));
		poManager.m_Stats = new Stat[aeStats.Length];
		for (int i = 0; i < aeStats.Length; i++)
		{
			Stat poStat = new Stat();
			poStat.m_Stat = aeStats[i];
			poManager.m_Stats[i] = poStat;
			switch (aeStats[i])
			{
			case EStat.FrancsSpent:
			case EStat.PurchasedCharm:
			case EStat.PurchasedCurse:
				poStat.m_Category = EStatCategory.Store;
				break;
			case EStat.LeGourdeATroisSmashed:
			case EStat.TreeCut:
				poStat.m_Category = EStatCategory.Obstacles;
				break;
			case EStat.LeWurstKilled:
				poStat.m_Category = EStatCategory.Creatures;
				break;
			case EStat.MissionCompleted:
				poStat.m_Category = EStatCategory.Missions;
				break;
			}
			switch (aeStats[i])
			{
			case EStat.Score:
				poStat.m_LeaderboardBest = "gamecircle_best_score";
				poStat.m_LeaderboardBestGoogle = c_szScoreBoard;
				break;
			case EStat.MissionCompleted:
				poStat.m_FlurryEach = true;
				break;
			case EStat.PurchasedCharm:
			case EStat.PurchasedCurse:
				poStat.m_FlurryEachWithParameter = true;
				poStat.m_FlurryParameterEvent = "Purchase";
				poStat.m_FlurryParameterCategory = "Item";
				break;
			case EStat.LeGourdeATroisSmashed:
			case EStat.LeWurstKilled:
			case EStat.TreeCut:
				poStat.m_FlurrySession = true;
				break;
			}
		}
	}

	// The ranks in order: each rank's missions are worth its mission values, and their sum raises the rank.
	static partial void vSetupRanks(RankManager poManager)
	{
		string[] aszRanks = { "Valet", "Chevalier", "Baron", "Vicomte", "Comte", "Marquis", "Duc", "Prince" };
		int[][] aanValues = { new int[] { 1, 1, 1 }, new int[] { 1, 1, 2 }, new int[] { 1, 2, 2 }, new int[] { 2, 2, 2 },
			new int[] { 2, 2, 3 }, new int[] { 2, 3, 3 }, new int[] { 3, 3, 3 }, new int[] { 3, 3, 3, 3 } };
		poManager.m_Ranks = new RankManager.Rank[aszRanks.Length];
		for (int i = 0; i < aszRanks.Length; i++)
		{
			RankManager.Rank poRank = new RankManager.Rank();
			poRank.m_Lookup = "Rank" + aszRanks[i];
			poRank.m_MissionValues = aanValues[i];
			poRank.m_Reward = 100 * (i + 1);
			poManager.m_Ranks[i] = poRank;
		}
	}

	// In EAchievement order; goals in m, trees and s.
	static partial void vSetupAchievements(SocialManager poManager)
	{
		double[] afGoals = { 1.0, 100.0, 100.0, 3.0, 1.0 };
		EAchievement[] aeAchievements = (EAchievement[])System.Enum.GetValues(typeof(EAchievement));
		poManager.m_AchievementDefinitions = new AchievementDefinition[aeAchievements.Length];
		for (int i = 0; i < aeAchievements.Length; i++)
		{
			AchievementDefinition poDefinition = new AchievementDefinition();
			poDefinition.m_AchievementEnum = aeAchievements[i];
			poDefinition.m_GameCircleID = "gamecircle_" + aeAchievements[i];
			poDefinition.m_GooglePlayID = "achievement_" + aeAchievements[i];
			poDefinition.m_Goal = afGoals[i];
			poManager.m_AchievementDefinitions[i] = poDefinition;
		}
	}

	// The after-action report; the end of its mission list's slide-in presents the store tutorial (first visit).
	static void vBuildAAR()
	{
		GameObject poAARRoot = poRoot("AAR");
		GameObject poScreen = poChild("AARScreen", poAARRoot);
		AARScreen poAAR = poScreen.AddComponent<AARScreen>();
		poAAR.m_SoundAARStart = new AudioClip("AARStart", 1.0f);
		poAAR.m_possibleGroundedText = new string[] { "AAR_Grounded_01", "AAR_Grounded_02", "AAR_Grounded_03" };

		Score poScore = poAdd<Score>("Score", poScreen);
		poScore.m_Label = poLabel("Label", poScore.gameObject, "0");
		vAddCoinCount(poScreen);
		poAAR.m_underScoreLabel = poLabel("UnderScoreLabel", poScreen, string.Empty).gameObject.AddComponent<UILocalize>();

		GameObject poMissions = poChild("MissionList", poScreen);
		poAAR.m_animMissionList = poAddSlideIn(poMissions, "AARMissionListIn");
		MissionMenuManager poMissionMenu = poMissions.AddComponent<MissionMenuManager>();
		poMissionMenu.m_Items = new MissionListItem[3];
		for (int i = 0; i < poMissionMenu.m_Items.Length; i++)
		{
			poMissionMenu.m_Items[i] = poHudMissionItem("Mission" + i, poMissions);
		}
		AnimationEventList poEvents = poScreen.AddComponent<AnimationEventList>();
		poEvents.m_AnimationComponentPath = "MissionList";
		AnimationEventList.AnimationEvent poEvent = new AnimationEventList.AnimationEvent();
		poEvent.m_AnimationClip = poAAR.m_animMissionList.clip;
		poEvent.m_Frame = 24;
		poEvent.m_Event = AnimationEventList.EAnimationEvent.SendMessage;
		poEvent.m_Data = new string[] { "PresentMarketTutorial" };
		poEvents.m_Events = new AnimationEventList.AnimationEvent[] { poEvent };

		GameObject poBoard = poChild("Leaderboard", poScreen);
		poAAR.m_animLeaderboard = poAddSlideIn(poBoard, "AARLeaderboardIn");
		AARLeaderboard poLeaderboard = poBoard.AddComponent<AARLeaderboard>();
		poLeaderboard.m_AARScreen = poAAR;
		poLeaderboard.m_AddFriendsButton = poButton("AddFriendButton", poBoard, poScreen, "OnAddFriendActivate").gameObject;
		poLeaderboard.m_FriendsList = poChild("FriendsList", poBoard);
		poLeaderboard.m_leaderboardTableWidth = 1000;
		UITable poTable = poLeaderboard.m_FriendsList.AddComponent<UITable>();
		poTable.columns = 3;
		poTable.padding = new Vector2(4.0f, 2.0f);
		GameObject poEntry = poPrefab("Entry");
		poLabel("Label", poEntry, string.Empty);
		poLeaderboard.m_EntryPrefab = poEntry;

		UIButton poRestart = poButton("RestartButton", poScreen, poScreen, "PrepareToRestartLevel");
		UIButtonMessage poRestartMessage = poRestart.gameObject.AddComponent<UIButtonMessage>();
		poRestartMessage.target = poScreen;
		poRestartMessage.functionName = "RestartLevel";
		poButton("LeCryptButton", poScreen, poScreen, "PrepareToOpenLeCryptMenu");
		poButton("MainMenuButton", poScreen, poScreen, "PrepareToReturnToMainMenu");
		poButton("ShareButton", poScreen, poScreen, "OnFBActivate");

		// The store tutorial: a prompt pointing at the crypt, ended by a tap.
		vAddTutorial(ETutorialObject.Store, "AAR_StoreTutorial", false, true);
		poAARRoot.SetActive(true);
	}

	private static Animation poAddSlideIn(GameObject poObject, string szClip)
	{
		AnimationClip poNew = poClip(poObject, szClip, 1.0f);
		poNew.wrapMode = WrapMode.Once;
		poObject.animation.clip = poNew;
		return poObject.animation;
	}

	// The first meetings of a run: a prompt over the object, ended by the player's action on it. Le Wurst, the gourd
	// stack and the tree hold the game still until then (their blow, trip or escape comes otherwise); the super Le Wurst
	// holds back his attack himself until his tutorial is done.
	private static void vAddRunTutorials()
	{
		vAddTutorial(ETutorialObject.LeWurst, "Tutorial_LeWurst", true, false);
		vAddTutorial(ETutorialObject.LeWurstSuper, "Tutorial_LeWurstSuper", false, false);
		vAddTutorial(ETutorialObject.PumpkinHazard, "Tutorial_PumpkinHazard", true, false);
		vAddTutorial(ETutorialObject.TreeBridge, "Tutorial_TreeBridge", true, false);
	}

	// A tutorial with its localised prompt, given to TutorialManager unless it has one.
	private static void vAddTutorial(ETutorialObject eTutorial, string szKey, bool bPauseGame, bool bEndOnTap)
	{
		Object[] apoManagers = Object.FindObjectsOfType(typeof(TutorialManager));
		if (apoManagers.Length == 0)
		{
			return;
		}
		TutorialManager poManager = (TutorialManager)apoManagers[0];
		foreach (TutorialManager.Tutorial poExisting in poManager.m_Tutorials)
		{
			if (poExisting.m_Object == eTutorial)
			{
				return;
			}
		}
		GameObject poPrompt = poPrefab(eTutorial + "TutorialPrompt");
		poLabel("Label", poPrompt, szKey, szKey);
		TutorialManager.Tutorial poTutorial = new TutorialManager.Tutorial();
		poTutorial.m_Object = eTutorial;
		poTutorial.m_Prompt = poPrompt;
		poTutorial.m_PauseGame = bPauseGame;
		poTutorial.m_EndOnTap = bEndOnTap;
		TutorialManager.Tutorial[] apoTutorials = new TutorialManager.Tutorial[poManager.m_Tutorials.Length + 1];
		poManager.m_Tutorials.CopyTo(apoTutorials, 0);
		apoTutorials[apoTutorials.Length - 1] = poTutorial;
		poManager.m_Tutorials = apoTutorials;
	}
}
