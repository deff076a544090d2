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
		poMenuLabel("Title", poCryptObject, "Crypt_Title").gameObject.AddComponent<UILocalize>();
		foreach (string szButton in s_aszCryptButtons)
		{
			poMenuButton(szButton + "Button", poCryptObject, poCryptObject, szButton + "ButtonPressed", "Crypt_" + szButton);
		}
		poCrypt.m_NewClothesLabel = poMenuLabel("New", poCryptObject.transform.FindChild("ClothingButton").gameObject, "Crypt_New");
		poCrypt.m_NewCharmsLabel = poMenuLabel("New", poCryptObject.transform.FindChild("CharmsButton").gameObject, "Crypt_New");
		poCrypt.m_NewClothesLabel.gameObject.AddComponent<UILocalize>();
		poCrypt.m_NewCharmsLabel.gameObject.AddComponent<UILocalize>();
		// The exit closes the crypt; its tween (target filled in by the crypt) shows the main menu's crypt button again.
		poCrypt.m_exitButton = poMenuButton("ExitButton", poCryptObject, poCryptObject, "DisableLeCrypt", "Crypt_Exit");
		UIButtonTween poShow = poCrypt.m_exitButton.AddComponent<UIButtonTween>();
		poShow.ifDisabledOnPlay = AnimationOrTween.EnableCondition.EnableThenPlay;
		// The credits button shows the credits panel over the crypt; its back button puts it away.
		UIButton poCredits = poButton("CreditsButton", poCryptObject, null, null);
		poCredits.GetComponentInChildren<UILabel>(true).gameObject.AddComponent<UILocalize>().key = "Crypt_Credits";
		poCredits.gameObject.AddComponent<UIButtonActivate>().target = poCreditsPanel(poRootObject);
		poRootObject.SetActive(true);
	}

	// AchievementsMenu: the local platform's achievements screen (SocialManager.ShowAchievements).
	private static void vBuildAchievementsMenu()
	{
		GameObject poRootObject = poRoot("AchievementsMenu");
		poMenuButton("ExitButton", poRootObject, poAchievementMenu(poRootObject).gameObject, "ExitButtonPressed", "Menu_Exit");
		poRootObject.SetActive(true);
	}

	// LeaderboardMenu: the local platform's leaderboard screen (SocialManager.ShowLeaderboard).
	private static void vBuildLeaderboardMenu()
	{
		GameObject poRootObject = poRoot("LeaderboardMenu");
		poMenuButton("ExitButton", poRootObject, poLeaderboardMenu(poRootObject).gameObject, "ExitButtonPressed", "Menu_Exit");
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
		GameObject poExit = poMenuButton("ExitButton", poRootObject, poPanel.transform.FindChild("AchievementMenu").gameObject, "ExitButtonPressed", "Menu_Exit");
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
		poCredits.m_headingLabelPrefab = poMenuLabel("HeadingLabel", poCreditsObject, string.Empty);
		poCredits.m_normalLabelPrefab = poMenuLabel("NormalLabel", poCreditsObject, string.Empty);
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
		poMenuLabel("BuildNumber", poPanel, string.Empty).gameObject.AddComponent<ShowBuildNumber>();
		UIButtonActivate poBack = poButton("BackButton", poPanel, null, null).gameObject.AddComponent<UIButtonActivate>();
		poBack.GetComponentInChildren<UILabel>(true).gameObject.AddComponent<UILocalize>().key = "Menu_Exit";
		poBack.target = poPanel;
		poBack.state = false;
		poPanel.SetActive(false);
		return poPanel;
	}

	// An AchievementMenu: title, and a row per achievement (named after it: its localisation key) in a table.
	private static AchievementMenu poAchievementMenu(GameObject poParent)
	{
		AchievementMenu poMenu = poAdd<AchievementMenu>("AchievementMenu", poParent);
		poMenu.m_titleLabel = poMenuLabel("Title", poMenu.gameObject, string.Empty);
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
			poItem.m_name = poMenuLabel("Name", poItem.gameObject, eAchievement.ToString());
			poItem.m_description = poMenuLabel("Description", poItem.gameObject, eAchievement + "_pre_earned");
			poItem.m_progress = poMenuLabel("Progress", poItem.gameObject, string.Empty);
			poItem.m_name.gameObject.AddComponent<UILocalize>();
			poItem.m_description.gameObject.AddComponent<UILocalize>();
		}
		return poMenu;
	}

	// A LeaderboardMenu: title, a table sorted by row name (the rank), and the inactive row template.
	private static LeaderboardMenu poLeaderboardMenu(GameObject poParent)
	{
		LeaderboardMenu poMenu = poAdd<LeaderboardMenu>("LeaderboardMenu", poParent);
		poMenu.m_titleLabel = poMenuLabel("Title", poMenu.gameObject, string.Empty);
		poMenu.m_itemTable = poAdd<UITable>("Table", poMenu.gameObject);
		poMenu.m_itemTable.columns = 1;
		poMenu.m_itemTable.sorted = true;
		poMenu.m_itemTable.padding = new Vector2(4f, 2f);
		LeaderboardListItem poRow = poAdd<LeaderboardListItem>("Row", poMenu.gameObject);
		poRow.m_menu = poMenu;
		poRow.m_rank = poMenuLabel("Rank", poRow.gameObject, string.Empty);
		poRow.m_name = poMenuLabel("Name", poRow.gameObject, string.Empty);
		poRow.m_date = poMenuLabel("Date", poRow.gameObject, string.Empty);
		poRow.m_score = poMenuLabel("Score", poRow.gameObject, string.Empty);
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

	private static UILabel poMenuLabel(string szName, GameObject poParent, string szText)
	{
		UILabel poNew = poLabel(szName, poParent, szText);
		poNew.font = s_poFont;
		poNew.MakePixelPerfect();
		return poNew;
	}

	// A button whose label shows the localised key.
	private static GameObject poMenuButton(string szName, GameObject poParent, GameObject poTarget, string szFunction, string szKey)
	{
		GameObject poNew = poButton(szName, poParent, poTarget, szFunction).gameObject;
		UILabel poText = poNew.transform.FindChild("Label").GetComponent<UILabel>();
		poText.font = s_poFont;
		poText.MakePixelPerfect();
		poText.gameObject.AddComponent<UILocalize>().key = szKey;
		return poNew;
	}
}
