// During a run: the Gameplay scene's HUD (counters, pause button and menu, charm and curse pick, Jitterbeans, power-up
// background, floating texts), the power-up pick-ups, and the missions (Startup's MissionManager and its popup).
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// The layer of the HUD, the only one its camera sees (so the floating texts follow world targets with the game's
	/// cameras).
	/// </summary>
	public const int c_nHudLayer = 5;

	public const int c_nMaxActiveMissions = 3;

	/// <summary>
	/// The missions: lookup (the progress its callers give), goal, reward (a rank's mission value) and whether the progress
	/// outlives a run. Nothing in the game progresses MissionDrainAllLeWurstNDistance (LeWurst only locks it): its reward
	/// 0 keeps it from being drawn, while its lookup still resolves.
	/// </summary>
	private static readonly object[][] s_aaoMissions =
	{
		new object[] { "MissionSmashNPumpkins", 5f, 1, true },
		new object[] { "MissionTapNPastries", 5f, 1, true },
		new object[] { "MissionNStreams", 3f, 1, true },
		new object[] { "Mission1HPNDistance", 200f, 1, true },
		new object[] { "MissionCutNTreesInStream", 2f, 1, true },
		new object[] { "MissionDrainNWursts", 10f, 2, true },
		new object[] { "MissionDrainNWurstsOneGame", 4f, 2, false },
		new object[] { "MissionPowerupNDistance", 100f, 2, false },
		new object[] { "MissionGetNPigsOverStreams", 3f, 2, true },
		new object[] { "MissionFlyNDistance", 300f, 2, true },
		new object[] { "MissionFlingNGarlicIntoPumpkin", 3f, 3, true },
		new object[] { "MissionDrainNLeWurstFly", 5f, 3, true },
		new object[] { "MissionMinToMaxHealth", 500f, 3, false },
		new object[] { "MissionDrainAllLeWurstNDistance", 300f, 0, false },
	};

	private static readonly ECharmCurse[] s_aeHudCharmCurses = { ECharmCurse.ArmoredHeart, ECharmCurse.MaxCharm, ECharmCurse.LivreFree, ECharmCurse.Curse1, ECharmCurse.Curse2, ECharmCurse.Curse3 };

	// The missions, and their popup (it counts in real time, so it also hides during a pause).
	static partial void vSetupMissions(MissionManager poManager)
	{
		poManager.m_MaxActiveMissions = c_nMaxActiveMissions;
		poManager.m_Missions = new Mission[s_aaoMissions.Length];
		for (int i = 0; i < s_aaoMissions.Length; i++)
		{
			Mission poMission = new Mission();
			poMission.m_Lookup = (string)s_aaoMissions[i][0];
			poMission.m_Goal = (float)s_aaoMissions[i][1];
			poMission.m_Reward = (int)s_aaoMissions[i][2];
			poMission.m_Persistent = (bool)s_aaoMissions[i][3];
			poManager.m_Missions[i] = poMission;
		}
		MissionCompletePopup poPopup = poAdd<MissionCompletePopup>("MissionCompletePopup", poManager.gameObject);
		poPopup.m_displayTime = 3.0f;
		poPopup.m_SoundAchievement = new AudioHelper.AudioClipContainer();
		poPopup.m_SoundAchievement.m_audioClips = new AudioClip[] { new AudioClip("MissionComplete", 1.0f) };
		TweenPosition poSlide = poAdd<TweenPosition>("Panel", poPopup.gameObject);
		poSlide.from = new Vector3(0.0f, 500.0f, 0.0f);
		poSlide.to = new Vector3(0.0f, 300.0f, 0.0f);
		poSlide.duration = 0.4f;
		poSlide.transform.localPosition = poSlide.from;
		poPopup.m_missionDetails = poHudMissionItem("Details", poSlide.gameObject);
		poLabel("Title", poPopup.m_missionDetails.gameObject, string.Empty, "MissionComplete");
		poManager.m_missionCompletePopup = poPopup;
	}

	// The HUD camera (LeVamp shows it once the intro is over) with the HUD, the pause menu and the floating texts; the
	// power-up pick-ups join the power-up spawner.
	static partial void vAddHud(GameObject poGameplayRoot)
	{
		Camera poCamera = poAdd<Camera>("HUD Camera", poGameplayRoot);
		poCamera.orthographic = true;
		poCamera.cullingMask = 1 << c_nHudLayer;
		poCamera.depth = 10.0f;
		poCamera.gameObject.layer = c_nHudLayer;
		poGameplayRoot.GetComponentInChildren<LeVamp>(true).m_HUDCamera = poCamera;

		HUD poHud = poAdd<HUD>("HUD", poCamera.gameObject);
		GameObject poHudObject = poHud.gameObject;
		poHudAudio(poHudObject, "Jitterbean", true);
		Score poScore = poAdd<Score>("Score", poHudObject);
		poScore.m_Label = poLabel("Label", poScore.gameObject, string.Empty);

		// The pause button: its checkbox tells the HUD on each click (and once at its start, which the HUD ignores).
		poHud.m_pauseButton = poChild("PauseButton", poHudObject);
		poHud.m_pauseButton.AddComponent<BoxCollider>();
		UICheckbox poPauseToggle = poHud.m_pauseButton.AddComponent<UICheckbox>();
		poPauseToggle.eventReceiver = poHudObject;
		poPauseToggle.functionName = "PauseGame";
		poHud.m_pauseButton.AddComponent<PauseButton>();
		poLabel("Label", poHud.m_pauseButton, string.Empty, "HUD_Pause");

		// The Jitterbeans: shown (slid in) in a random slot for a while, tapped for the power-up, slid out and hidden.
		poHud.m_jitterbeanButtons = new UIButton[3];
		for (int i = 0; i < poHud.m_jitterbeanButtons.Length; i++)
		{
			UIButton poBean = poButton("Jitterbean" + i, poHudObject, poHudObject, "JitterbeanButtonClicked");
			TweenPosition poSlide = poBean.gameObject.AddComponent<TweenPosition>();
			poSlide.from = new Vector3(-300.0f + 300.0f * i, -500.0f, 0.0f);
			poSlide.to = new Vector3(-300.0f + 300.0f * i, -200.0f, 0.0f);
			poSlide.duration = 0.3f;
			poSlide.eventReceiver = poHudObject;
			poSlide.callWhenFinished = "DeactivateJitterbean";
			poSlide.enabled = false;
			poHud.m_jitterbeanButtons[i] = poBean;
		}

		// The charm and curse pick (faded in at the start of a run) and the icons of those enabled for the run.
		GameObject poMenu = poChild("CharmCurseMenu", poHudObject);
		poMenu.AddComponent<UIPanel>().alpha = 0.0f;
		poHud.CharmCurseTween = poMenu.AddComponent<TweenAlpha>();
		poHud.CharmCurseTween.from = 0.0f;
		poHud.CharmCurseTween.to = 1.0f;
		poHud.CharmCurseTween.duration = 0.5f;
		poHud.CharmCurseTween.enabled = false;
		poHud.CharmCurseGrid = poAdd<UIGrid>("Grid", poMenu);
		poHud.CharmCurseGrid.cellWidth = 100.0f;
		poHud.ActiveCharmsGrid = poAdd<UIGrid>("ActiveCharms", poHudObject);
		poHud.ActiveCharmsGrid.cellWidth = 49.0f;
		poHud.CharmCurseItems = new CharmCurseItem[s_aeHudCharmCurses.Length];
		poHud.ActiveCharms = new TweenScale[s_aeHudCharmCurses.Length];
		for (int i = 0; i < s_aeHudCharmCurses.Length; i++)
		{
			string szName = s_aeHudCharmCurses[i].ToString();
			CharmCurseItem poItem = poButton("Pick" + szName, poHud.CharmCurseGrid.gameObject, poHudObject, "ActivateCharmCurse").gameObject.AddComponent<CharmCurseItem>();
			poItem.CharmCurseType = s_aeHudCharmCurses[i];
			poItem.m_Icon = poSprite("Icon", poItem.gameObject, "CharmCurse_" + szName).gameObject;
			poItem.m_VFX = poSprite("VFX", poItem.gameObject, "CharmCursePicked").gameObject;
			poItem.m_VFX.SetActive(false);
			// Off until the menu opens: HUD.InitializeCharmCurseSelection shows those owned.
			poItem.gameObject.SetActive(false);
			poHud.CharmCurseItems[i] = poItem;
			TweenScale poActive = poSprite("Active" + szName, poHud.ActiveCharmsGrid.gameObject, "CharmCurse_" + szName).gameObject.AddComponent<TweenScale>();
			poActive.from = Vector3.zero;
			poActive.duration = 0.3f;
			poActive.enabled = false;
			poActive.gameObject.SetActive(false);
			poHud.ActiveCharms[i] = poActive;
		}
		poHud.LivreFreeFlash = poSprite("LivreFreeFlash", poHudObject, "LivreFree").gameObject.AddComponent<TweenAlpha>();
		poHud.LivreFreeFlash.alpha = 0.0f;
		poHud.LivreFreeFlash.from = 1.0f;
		poHud.LivreFreeFlash.to = 0.0f;
		poHud.LivreFreeFlash.duration = poGameplayRoot.GetComponentInChildren<LeVamp>(true).m_LivreFreeCountdownTime;
		poHud.LivreFreeFlash.enabled = false;
		poHud.TimerAudio = poHudAudio(poChild("TimerAudio", poHudObject), "CharmCurseTimer", true);
		poHud.CharmSFX = new AudioClip("Charm", 0.5f);
		poHud.CurseSFX = new AudioClip("Curse", 0.5f);

		PowerUpsHUDManager poPowerUps = poAdd<PowerUpsHUDManager>("PowerUps", poHudObject);
		poPowerUps.m_Background = poSprite("Background", poPowerUps.gameObject, "PowerUpBackground").gameObject;

		poHud.m_pauseMenu = poHudPauseMenu(poCamera.gameObject, poHud);
		// The frame rate, beside the HUD (which hides during a pause, and would stop its count).
		poLabel("FPS", poCamera.gameObject, string.Empty).gameObject.AddComponent<FPSCounter>();
		vAddRunTutorials();

		// The floating texts (the score an entity gives, over it): a pool of HUDText objects following their targets.
		GameObject poText = poPrefab("FloatingText");
		poText.AddComponent<HUDText>();
		FloatingHUDTextManager poFloating = poAdd<FloatingHUDTextManager>("FloatingHUDText", poCamera.gameObject);
		poFloating.gameObject.layer = c_nHudLayer;
		poFloating.prefab = poText;

		// The power-up pick-ups, pooled with the other power-ups and spawned by their spawner.
		Transform poAnchor = poGameplayRoot.transform.FindChild("GameplayAnchor");
		SpawnAndRecycle poPool = poAnchor.FindChild("PowerUpPool").GetComponent<SpawnAndRecycle>();
		List<Recycler.SpawnData> listPowerUps = new List<Recycler.SpawnData>(poPool.m_SpawnList);
		foreach (EPowerUp ePowerUp in new EPowerUp[] { EPowerUp.Bat, EPowerUp.Hypnosis, EPowerUp.Jitterbean })
		{
			poRunSpawnable("Powerup" + ePowerUp, "CoinModel", listPowerUps, 2).AddComponent<PowerUpPickup>().m_PowerUp = ePowerUp;
			poRunBucket("Powerup" + ePowerUp, poAnchor.FindChild("SpawnManagerPowerUps").gameObject, new Vector3(c_fSpawnX, 1.0f, 0.0f), 0.1f);
		}
		poPool.m_SpawnList = listPowerUps.ToArray();
	}

	// The pause menu, beside the HUD (which hides while it shows): resume, restart, quit, sound and music (checked is
	// off), and the active missions.
	private static PauseMenu poHudPauseMenu(GameObject poParent, HUD poHud)
	{
		PauseMenu poMenu = poAdd<PauseMenu>("PauseMenu", poParent);
		GameObject poMenuObject = poMenu.gameObject;
		poMenu.m_HUD = poHud;
		poLabel("Title", poMenuObject, string.Empty, "Pause_Title");
		poMenu.ResumeButton = poButton("PauseResume", poMenuObject, poMenuObject, "UnPauseGame", "Pause_Resume").gameObject;
		poButton("PauseRestart", poMenuObject, poMenuObject, "RestartLevel", "Pause_Restart");
		poButton("PauseQuit", poMenuObject, poMenuObject, "PrepareToReturnToMainMenu", "Pause_Quit");
		poMenu.m_SoundCheckbox = poAdd<UICheckbox>("Checkbox", poButton("PauseSound", poMenuObject, poMenuObject, "ToggleSoundEnabled", "Pause_Sound").gameObject);
		poMenu.m_MusicCheckbox = poAdd<UICheckbox>("Checkbox", poButton("PauseMusic", poMenuObject, poMenuObject, "ToggleMusicEnabled", "Pause_Music").gameObject);
		poMenu.m_SoundCheckbox.functionName = poMenu.m_MusicCheckbox.functionName = string.Empty;

		MissionMenuManager poMissions = poAdd<MissionMenuManager>("Missions", poMenuObject);
		poClip(poMissions.gameObject, "PauseMenuMissionListShow", 0.5f);
		poMissions.animation.playAutomatically = false;
		poMissions.m_Items = new MissionListItem[c_nMaxActiveMissions];
		for (int i = 0; i < c_nMaxActiveMissions; i++)
		{
			poMissions.m_Items[i] = poHudMissionItem("Mission" + i, poMissions.gameObject);
		}
		return poMenu;
	}

	private static MissionListItem poHudMissionItem(string szName, GameObject poParent)
	{
		MissionListItem poItem = poAdd<MissionListItem>(szName, poParent);
		poItem.m_Icon = poSprite("Icon", poItem.gameObject, string.Empty);
		poItem.m_PointValueLabel = poLabel("Points", poItem.gameObject, string.Empty);
		poItem.m_TextLabel = poLabel("Text", poItem.gameObject, string.Empty);
		poItem.m_CompleteMark = poSprite("CompleteMark", poItem.gameObject, "MissionComplete").gameObject;
		return poItem;
	}

	private static AudioSource poHudAudio(GameObject poObject, string szClip, bool bLoop)
	{
		AudioSource poSource = poObject.AddComponent<AudioSource>();
		poSource.playOnAwake = false;
		poSource.loop = bLoop;
		poSource.clip = new AudioClip(szClip, 1.0f);
		return poSource;
	}
}
