// The menus: the crypt menu, the achievements, the leaderboard, the profile (both lists in a clipped panel) and the
// credits.
using System;
using UnityEngine;

public static partial class Scenes
{
	public const string c_szCreditsFilePrefix = "Credits_";

	private static readonly string[] s_aszCryptButtons = { "Charms", "Clothing", "Banc", "PowerUps", "Upgrades", "Profile", "Achievements", "Film" };

	// LeCryptMenuScreen: a button per store tab and per screen, the "new" badges, and exit (back key too) to the main menu.
	private static void vBuildLeCryptMenuScreen()
	{
		GameObject poRootObject = poRoot("LeCryptMenuScreen");
		LeCryptMenuScreen poCrypt = poAdd<LeCryptMenuScreen>("LeCryptMenuScreen", poRootObject);
		GameObject poCryptObject = poCrypt.gameObject;
		poCrypt.m_useClippedGeneralStore = true;
		poCrypt.m_leCryptMenuInvoked = new AudioClip("LeCryptMenuInvoked", 1.0f);
		poLabel("Title", poCryptObject, "Crypt_Title", "Crypt_Title");
		foreach (string szButton in s_aszCryptButtons)
		{
			poButton(szButton + "Button", poCryptObject, poCryptObject, szButton + "ButtonPressed", "Crypt_" + szButton);
		}
		poCrypt.m_NewClothesLabel = poLabel("New", poCryptObject.transform.FindChild("ClothingButton").gameObject, "Crypt_New", "Crypt_New");
		poCrypt.m_NewCharmsLabel = poLabel("New", poCryptObject.transform.FindChild("CharmsButton").gameObject, "Crypt_New", "Crypt_New");
		// The exit closes the crypt; its tween (target filled in by the crypt) shows the main menu's crypt button again.
		poCrypt.m_exitButton = poButton("ExitButton", poCryptObject, poCryptObject, "DisableLeCrypt", "Crypt_Exit").gameObject;
		UIButtonTween poShow = poCrypt.m_exitButton.AddComponent<UIButtonTween>();
		poShow.ifDisabledOnPlay = AnimationOrTween.EnableCondition.EnableThenPlay;
		// The credits button shows the credits panel over the crypt; its back button puts it away.
		poButton("CreditsButton", poCryptObject, null, null, "Crypt_Credits").gameObject.AddComponent<UIButtonActivate>().target = poCreditsPanel(poRootObject);
		poRootObject.SetActive(true);
	}

	// AchievementsMenu: the local platform's achievements screen (SocialManager.ShowAchievements).
	private static void vBuildAchievementsMenu()
	{
		GameObject poRootObject = poRoot("AchievementsMenu");
		poButton("ExitButton", poRootObject, poAchievementMenu(poRootObject).gameObject, "ExitButtonPressed", "Menu_Exit");
		poRootObject.SetActive(true);
	}

	// LeaderboardMenu: the local platform's leaderboard screen (SocialManager.ShowLeaderboard).
	private static void vBuildLeaderboardMenu()
	{
		GameObject poRootObject = poRoot("LeaderboardMenu");
		poButton("ExitButton", poRootObject, poLeaderboardMenu(poRootObject).gameObject, "ExitButtonPressed", "Menu_Exit");
		poRootObject.SetActive(true);
	}

	// ProfileScreenWithClipping: the player's achievements and best runs in a clipped panel; exit goes back to the crypt
	// and puts the screen away until the profile button enables it again.
	private static void vBuildProfileScreenWithClipping()
	{
		GameObject poRootObject = poRoot("ProfileScreenWithClipping");
		UIPanel poPanel = poAdd<UIPanel>("Panel", poRootObject);
		poPanel.clipping = UIDrawCall.Clipping.SoftClip;
		poPanel.clipRange = new Vector4(0f, 0f, 1200f, 560f);
		poPanel.clipSoftness = new Vector2(10f, 10f);
		poAchievementMenu(poPanel.gameObject).transform.localPosition = new Vector3(-300f, 0f, 0f);
		poLeaderboardMenu(poPanel.gameObject).transform.localPosition = new Vector3(300f, 0f, 0f);
		GameObject poExit = poButton("ExitButton", poRootObject, poPanel.transform.FindChild("AchievementMenu").gameObject, "ExitButtonPressed", "Menu_Exit").gameObject;
		UIButtonActivate poClose = poExit.AddComponent<UIButtonActivate>();
		poClose.target = poRootObject;
		poClose.state = false;
		poRootObject.SetActive(true);
	}

	// The credits panel, hidden: the current language's credits file, laid out in a clipped table that slides in, then
	// scrolls; the build number; a back button.
	private static GameObject poCreditsPanel(GameObject poParent)
	{
		GameObject poPanel = poChild("CreditsPanel", poParent);
		CreditsScreen poCredits = poAdd<CreditsScreen>("Credits", poPanel);
		GameObject poCreditsObject = poCredits.gameObject;
		poCreditsObject.AddComponent<BoxCollider>();
		poCredits.m_clippingPanel = poCreditsObject.AddComponent<UIPanel>();
		poCredits.m_clippingPanel.clipRange = new Vector4(0f, 0f, 640f, 480f);
		poCredits.m_clippingPanel.clipSoftness = new Vector2(10f, 10f);
		poCredits.m_table = poAdd<UITable>("Table", poCreditsObject);
		poCredits.m_table.columns = 1;
		poCredits.m_table.sorted = true;
		poCredits.m_table.padding = new Vector2(0f, 4f);
		poCredits.m_anim = poCredits.m_table.gameObject.AddComponent<Animation>();
		poCredits.m_creditsAnimationDuration = 40.0f;
		poCredits.m_headingLabelPrefab = poLabel("HeadingLabel", poCreditsObject, string.Empty);
		poCredits.m_normalLabelPrefab = poLabel("NormalLabel", poCreditsObject, string.Empty);
		string[] aszLanguages = { "English", "French" };
		poCredits.m_creditsFiles = new TextAsset[aszLanguages.Length];
		for (int i = 0; i < aszLanguages.Length; i++)
		{
			poCredits.m_creditsFiles[i] = (TextAsset)Resources.Load(c_szCreditsFilePrefix + aszLanguages[i], typeof(TextAsset));
		}
		// The slide in starts the scroll when it ends.
		TweenPosition poSlide = poCreditsObject.AddComponent<TweenPosition>();
		poSlide.from = new Vector3(0f, -720f, 0f);
		poSlide.duration = 0.5f;
		poSlide.eventReceiver = poCreditsObject;
		poSlide.callWhenFinished = "ResetCreditsAnimation";
		poLabel("BuildNumber", poPanel, string.Empty).gameObject.AddComponent<ShowBuildNumber>();
		UIButtonActivate poBack = poButton("BackButton", poPanel, null, null, "Menu_Exit").gameObject.AddComponent<UIButtonActivate>();
		poBack.target = poPanel;
		poBack.state = false;
		poPanel.SetActive(false);
		return poPanel;
	}

	// An AchievementMenu: title, and a row per achievement (named after it: its localisation key) in a table.
	private static AchievementMenu poAchievementMenu(GameObject poParent)
	{
		AchievementMenu poMenu = poAdd<AchievementMenu>("AchievementMenu", poParent);
		poMenu.m_titleLabel = poLabel("Title", poMenu.gameObject, string.Empty);
		poMenu.m_itemTable = poAdd<UITable>("Table", poMenu.gameObject);
		poMenu.m_itemTable.columns = 1;
		poMenu.m_itemTable.padding = new Vector2(4f, 4f);
		foreach (EAchievement eAchievement in Enum.GetValues(typeof(EAchievement)))
		{
			AchievementListItem poItem = poAdd<AchievementListItem>(eAchievement.ToString(), poMenu.m_itemTable.gameObject);
			poItem.m_Achievement = eAchievement;
			poItem.m_menu = poMenu;
			poItem.m_icon = poSprite("Icon", poItem.gameObject, "Achievement" + eAchievement);
			poItem.m_icon.atlas = s_poAtlas;
			poItem.m_name = poLabel("Name", poItem.gameObject, eAchievement.ToString(), eAchievement.ToString());
			poItem.m_description = poLabel("Description", poItem.gameObject, eAchievement + "_pre_earned", eAchievement + "_pre_earned");
			poItem.m_progress = poLabel("Progress", poItem.gameObject, string.Empty);
		}
		return poMenu;
	}

	// A LeaderboardMenu: title, a table sorted by row name (the rank), and the inactive row template.
	private static LeaderboardMenu poLeaderboardMenu(GameObject poParent)
	{
		LeaderboardMenu poMenu = poAdd<LeaderboardMenu>("LeaderboardMenu", poParent);
		poMenu.m_titleLabel = poLabel("Title", poMenu.gameObject, string.Empty);
		poMenu.m_itemTable = poAdd<UITable>("Table", poMenu.gameObject);
		poMenu.m_itemTable.columns = 1;
		poMenu.m_itemTable.sorted = true;
		poMenu.m_itemTable.padding = new Vector2(4f, 2f);
		LeaderboardListItem poRow = poAdd<LeaderboardListItem>("Row", poMenu.gameObject);
		poRow.m_menu = poMenu;
		poRow.m_rank = poLabel("Rank", poRow.gameObject, string.Empty);
		poRow.m_name = poLabel("Name", poRow.gameObject, string.Empty);
		poRow.m_date = poLabel("Date", poRow.gameObject, string.Empty);
		poRow.m_score = poLabel("Score", poRow.gameObject, string.Empty);
		float fX = 0f;
		foreach (UILabel poColumn in new UILabel[] { poRow.m_rank, poRow.m_name, poRow.m_date, poRow.m_score })
		{
			poColumn.transform.localPosition = new Vector3(fX, 0f, 0f);
			fX += 120f;
		}
		poRow.gameObject.SetActive(false);
		poMenu.m_goTemplate = poRow.gameObject;
		return poMenu;
	}
}
