// The boot scenes: Startup (the managers that live for the whole game), Init, IntroCinema and Frontend.
using UnityEngine;

public static partial class Scenes
{
	public const string c_szAtlasName = "UI";
	public const string c_szFontName = "Main";
	public const float c_fIntroLength = 4.0f;

	private static readonly string[] s_aszContentPacks = { "Blue", "Red", "AllHats", "AllClothes", "Starter", "Charm", "Curse", "Sampler" };

	/// <summary>
	/// The reference atlas and font for every scene's widgets; DeviceManager points them at the HD or SD ones.
	/// </summary>
	public static UIAtlas s_poAtlas;
	public static UIFont s_poFont;

	private static T poManager<T>(GameObject poParent) where T : Component
	{
		return poAdd<T>(typeof(T).Name, poParent);
	}

	private static AudioSource poVoice(string szName, GameObject poParent, bool bLoop)
	{
		AudioSource poSource = poAdd<AudioSource>(szName, poParent);
		poSource.playOnAwake = false;
		poSource.loop = bLoop;
		return poSource;
	}

	// The HD and SD atlas or font registered in Resources as "<name> HD"/"<name> SD"; the reference one lives in poParent.
	private static T poReference<T>(string szName, GameObject poParent) where T : Component
	{
		foreach (string szSize in new string[] { "HD", "SD" })
		{
			GameObject poObject = new GameObject(szName + " " + szSize);
			T poAsset = poObject.AddComponent<T>();
			UIFont poFont = poAsset as UIFont;
			if (poFont != null)
			{
				poFont.size = szSize == "HD" ? 32 : 16;
			}
			Resources.vRegister(poObject.name, poObject);
		}
		return poAdd<T>(typeof(T).Name + " " + szName, poParent);
	}

	// Startup: the root that loads Init and, behind the intro and the menu, Gameplay; "/PersistentObjects" with the
	// managers, filled by the areas' hooks.
	private static void vBuildStartup()
	{
		GameObject poRootObject = poRoot("Startup", "Init", "Gameplay");
		GameObject poObjects = poChild("PersistentObjects", null);
		poObjects.SetActive(false);

		poManager<SceneManager>(poObjects);
		SocialManager poSocial = poManager<SocialManager>(poObjects);
		poSocial.m_AchievementDefinitions = new AchievementDefinition[0];
		CharmCurseManager poCharmCurses = poManager<CharmCurseManager>(poObjects);
		poCharmCurses.m_CharmCurseData = new CharmCurseManager.CharmCurseData[0];
		MissionManager poMissions = poManager<MissionManager>(poObjects);
		poMissions.m_Missions = new Mission[0];
		RankManager poRanks = poManager<RankManager>(poObjects);
		poRanks.m_Ranks = new RankManager.Rank[0];
		UpgradeManager poUpgrades = poManager<UpgradeManager>(poObjects);
		StatManager poStats = poManager<StatManager>(poObjects);
		poStats.m_Stats = new Stat[0];
		poManager<TutorialManager>(poObjects);
		poManager<ClothingManager>(poObjects);

		AudioManager poAudio = poManager<AudioManager>(poObjects);
		poAudio.m_ParentToObject = poAudio.gameObject;
		poAudio.m_LoopingMusicVoice = poVoice("LoopingMusicVoice", poAudio.gameObject, true);
		poAudio.m_OneShotMusicVoice = poVoice("OneShotMusicVoice", poAudio.gameObject, false);
		poAudio.m_UISoundVoice = poVoice("UISoundVoice", poAudio.gameObject, false);
		poAudio.m_LoopingSFXVoice = poVoice("LoopingSFXVoice", poAudio.gameObject, true);
		poAudio.m_CoinSources = new AudioHelper.AudioSourceContainer[0];
		poAudio.m_CoinNormal = new AudioHelper.AudioClipContainer[0];
		poAudio.m_CoinMultiplied = new AudioHelper.AudioClipContainer[0];
		poAudio.m_CoinBump = new AudioHelper.AudioClipContainer[0];
		poAudio.m_IntroCinemaAudio = new AudioClip("IntroCinema", c_fIntroLength);
		poAudio.m_IntroCinemaVolume = 1.0f;

		// The cameras: the menu camera (its idle and begin-gameplay moves) is on; the gameplay camera waits.
		CameraManager poCameras = poManager<CameraManager>(poObjects);
		Camera poMenuCamera = poAdd<Camera>("Menu Camera", poCameras.gameObject);
		poMenuCamera.gameObject.tag = "MainCamera";
		poClip(poMenuCamera.gameObject, "IdleUICamera", 4.0f).wrapMode = WrapMode.Loop;
		poClip(poMenuCamera.gameObject, "BeginGameplay", 1.0f);
		poMenuCamera.gameObject.AddComponent<MainCameraAnimationEvents>();
		poMenuCamera.gameObject.AddComponent<BatsMenuCamera>();
		Camera poGameplayCamera = poAdd<Camera>("Gameplay Camera", poCameras.gameObject);
		poClip(poGameplayCamera.gameObject, "ResetCamera", 0.5f);
		poGameplayCamera.gameObject.AddComponent<BatsGameplayCamera>();
		poGameplayCamera.gameObject.SetActive(false);
		poCameras.m_Cameras = new Camera[] { poMenuCamera, poGameplayCamera };

		DeviceManager poDevice = poManager<DeviceManager>(poObjects);
		s_poAtlas = poReference<UIAtlas>(c_szAtlasName, poDevice.gameObject);
		s_poFont = poReference<UIFont>(c_szFontName, poDevice.gameObject);
		poDevice.ReferenceAtlases.Add(new ManagedReferenceAtlas { ReferenceAtlas = s_poAtlas, TargetAtlasName = c_szAtlasName });
		poDevice.ReferenceFonts.Add(new ManagedReferenceFont { ReferenceFont = s_poFont, TargetAtlasName = c_szFontName });

		BatsStoreKitEventListener poStore = poManager<BatsStoreKitEventListener>(poObjects);
		poStore.ContentPackIcons = new UISprite[s_aszContentPacks.Length];
		for (int i = 0; i < s_aszContentPacks.Length; ++i)
		{
			poStore.ContentPackIcons[i] = poSprite("Icon" + s_aszContentPacks[i], poStore.gameObject, "ContentPack" + s_aszContentPacks[i]);
			poStore.ContentPackIcons[i].atlas = s_poAtlas;
		}
		poManager<FullscreenFade>(poObjects).GetComponent<UISprite>().atlas = s_poAtlas;
		// Last, so that the managers it waits for are awake and it loads the save at once, before any Start saves.
		poManager<PersistentData>(poObjects);

		vSetupStats(poStats);
		vSetupRanks(poRanks);
		vSetupAchievements(poSocial);
		vSetupMissions(poMissions);
		vSetupUpgrades(poUpgrades);
		vSetupCharmCurses(poCharmCurses);
		vSetupAudio(poAudio);
		poObjects.SetActive(true);
		poRootObject.SetActive(true);
	}

	// Init: BatsInit waits for the save, then loads the intro (first start) or the Frontend.
	private static void vBuildInit()
	{
		GameObject poRootObject = poRoot("Init");
		BatsInit poInit = poAdd<BatsInit>("BatsInit", poRootObject);
		poInit.m_IntroCinemaSceneName = "IntroCinema";
		poInit.m_FrontEndSceneName = "Frontend";
		poRootObject.SetActive(true);
	}

	// IntroCinema: plays for a few seconds; a tap skips it.
	private static void vBuildIntroCinema()
	{
		GameObject poRootObject = poRoot("IntroCinema");
		IntroCinema poIntro = poAdd<IntroCinema>("IntroCinema", poRootObject);
		poIntro.m_Duration = c_fIntroLength;
		poLabel("Caption", poIntro.gameObject, "Intro cinema (tap to skip)");
		poRootObject.SetActive(true);
	}

	// Frontend: the main menu, its start button and the button that opens the crypt menu.
	private static void vBuildFrontend()
	{
		GameObject poRootObject = poRoot("Frontend");
		MainMenuScreen poMenu = poAdd<MainMenuScreen>("MainMenuScreen", poRootObject);
		poLabel("Title", poMenu.gameObject, "Main menu");
		poMenu.m_StartButton = poButton("StartButton", poMenu.gameObject, poMenu.gameObject, "StartButtonPressed");
		poMenu.m_showSubMenusButton = poButton("LeCryptButton", poMenu.gameObject, poMenu.gameObject, "LeCryptButtonPressed");
		poMenu.m_StartButton.transform.Find("Label").GetComponent<UILabel>().text = "Start";
		poMenu.m_showSubMenusButton.transform.Find("Label").GetComponent<UILabel>().text = "Le Crypt";
		poRootObject.SetActive(true);
	}
}
