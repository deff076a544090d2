using System;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>
	/// During a run: the HUD, the pause menu, the missions, the floating texts and fades; and the rules they rest on.
	/// </summary>
	public class InRunTests
	{
		// From the main menu's start button to the run under way, with no power-ups on the path but those a test gives.
		private static void vStartRun()
		{
			TestGame.vRun("click StartButton", "frames 2");
			GameObject.Find("/Root_Gameplay/GameplayAnchor").transform.Find("SpawnManagerPowerUps").gameObject.SetActive(false);
			TestGame.vRunUntil(() => LeVamp.bIntroComplete() && Treadmill.poGetInstance().fGetTotalDistance() > 0.0f, 300);
		}

		// Frames in which the vampire keeps his health (so that a long check is not ended by a hit).
		private static void vFramesAlive(int nFrames)
		{
			for (int i = 0; i < nFrames; i++)
			{
				LeVampHealth poHealth = LeVamp.poGetHealth();
				poHealth.vSetHealth(poHealth.fGetMaxHealth());
				Engine.vRunFrame();
			}
		}

		private const string c_szHud = "/Root_Gameplay/HUD Camera/HUD";
		private const string c_szPause = "/Root_Gameplay/HUD Camera/PauseMenu";

		[Fact]
		public void TheHudShowsTheRunAndThePickedCharmsAndCursesTakeEffect()
		{
			TestGame.vStartFresh(200);
			foreach (ECharmCurse eOwned in new ECharmCurse[] { ECharmCurse.ArmoredHeart, ECharmCurse.LivreFree, ECharmCurse.Curse2 })
			{
				CharmCurseManager.vIncrementItem(eOwned);
			}
			TestGame.vRun("click StartButton", "frames 2");
			HUD poHud = HUD.poGetInstance();
			GameObject.Find("/Root_Gameplay/GameplayAnchor/SpawnManagerPowerUps").SetActive(false);
			poHud.CharmCurseMenuMaxDistance = 6.0f;
			LeVamp.poGetInstance().m_LivreFreeTime = 4.0f;
			TestGame.vRunUntil(() => LeVamp.bIntroComplete(), 300);
			TestGame.vRun("frames 20");

			// The score follows the run.
			Assert.Equal("0", TestGame.szText(c_szHud + "/Score/Label"));

			// The pick opens at the start, offering what is owned.
			Assert.True(poHud.CharmCurseTween.factor > 0.0f && poHud.CharmCurseTween.direction == AnimationOrTween.Direction.Forward);
			Assert.True(TestGame.bActive("PickArmoredHeart") && TestGame.bActive("PickLivreFree") && TestGame.bActive("PickCurse2"));
			Assert.False(TestGame.bActive("PickMaxCharm") || TestGame.bActive("PickCurse1"));
			TestGame.vRun("click PickArmoredHeart", "click PickCurse2", "click PickLivreFree", "click PickLivreFree");
			Assert.Equal(0, CharmCurseManager.nGetCount(ECharmCurse.LivreFree));
			Assert.True(TestGame.bActive(c_szHud + "/ActiveCharms/ActiveArmoredHeart") && TestGame.bActive(c_szHud + "/ActiveCharms/ActiveCurse2"));
			Assert.False(LeVamp.DoesLivreFree);
			Assert.Equal(1.0f, poHud.LivreFreeFlash.alpha);
			Assert.False(LeVamp.poGetHealth().bGetHurt(new SDamageInfo { m_fDamage = 1.0f }));

			// It closes past its distance after its timer: Livre Free starts, and the curse raises the multiplier.
			vFramesAlive(60);
			Assert.True(poHud.TimerAudio.isPlaying);
			vFramesAlive(90);
			Assert.Equal(AnimationOrTween.Direction.Reverse, poHud.CharmCurseTween.direction);
			Assert.True(LeVamp.DoesLivreFree && Coin.m_ForceMagnet);
			Stat poScore = null;
			float fScore = StatManager.fGetStatSession(ref poScore, EStat.Score);
			SessionData.vEntitySetScore(10.0f, Vector3.zero);
			Assert.Equal(fScore + 15.0f, StatManager.fGetStatSession(ref poScore, EStat.Score));
			TestGame.vRun("frames 1");
			Assert.Equal(((int)(fScore + 15.0f)).ToString(), TestGame.szText(c_szHud + "/Score/Label"));
			vFramesAlive(45);
			Assert.True(poHud.LivreFreeFlash.enabled && poHud.LivreFreeFlash.alpha < 1.0f);
			vFramesAlive(90);
			Assert.False(LeVamp.DoesLivreFree || Coin.m_ForceMagnet);

			// A Jitterbean pick-up (placed here: the power-up spawner is off) reached shows a Jitterbean; tapped, its
			// power-up lasts its time (game time).
			Transform poVamp = LeVamp.poGetTransform();
			Recycler.poGetObject("PowerupJitterbean", poVamp.position + new Vector3(3.0f, 1.0f, 0.0f), Quaternion.identity, poVamp.parent);
			TestGame.vRunUntil(() => Array.Exists(poHud.m_jitterbeanButtons, poBean => poBean.gameObject.activeSelf && poBean.collider.enabled), 30);
			UIButton poShown = Array.Find(poHud.m_jitterbeanButtons, poBean => poBean.gameObject.activeSelf);
			TestGame.vRun("click " + poShown.name, "click " + poShown.name);
			Assert.True(PowerUpManager.bPowerUpActive(EPowerUp.Jitterbean));
			Assert.True(TestGame.bActive(c_szHud + "/PowerUps/Background"));
			// A pause hides the HUD with its background; the resume shows both again.
			TestGame.vRun("click PauseButton", "click PauseResume", "frames 2");
			Assert.True(TestGame.bActive(c_szHud + "/PowerUps/Background"));
			vFramesAlive(90);
			Assert.False(poShown.gameObject.activeSelf);
			vFramesAlive(100);
			Assert.False(PowerUpManager.bPowerUpActive(EPowerUp.Jitterbean));
			Assert.False(TestGame.bActive(c_szHud + "/PowerUps/Background"));
			// Pick-ups reached while a Jitterbean shows show that one again: none is left shown after the last one's time.
			for (int i = 0; i < 8; i++)
			{
				Recycler.poGetObject("PowerupJitterbean", poVamp.position + new Vector3(3.0f, 1.0f, 0.0f), Quaternion.identity, poVamp.parent);
				vFramesAlive(10);
			}
			Assert.Single(Array.FindAll(poHud.m_jitterbeanButtons, poBean => poBean.gameObject.activeSelf));
			vFramesAlive(90);
			Assert.False(Array.Exists(poHud.m_jitterbeanButtons, poBean => poBean.gameObject.activeSelf));
			Assert.Equal(0, Engine.s_nExceptionCount);
		}

		[Fact]
		public void APickBeforeTheCharmMenuOpensIsNotTakenAndTheCharmIsStillOwned()
		{
			TestGame.vStartFresh(200);
			CharmCurseManager.vIncrementItem(ECharmCurse.ArmoredHeart);
			TestGame.vRun("click StartButton", "frames 2", "click PickArmoredHeart");
			TestGame.vRunUntil(() => TestGame.bActive("PickArmoredHeart"), 300);
			Assert.Equal(1, CharmCurseManager.nGetCount(ECharmCurse.ArmoredHeart));
			Assert.False(CharmCurseManager.bItemEnabled(ECharmCurse.ArmoredHeart));
			Assert.Equal(0, Engine.s_nExceptionCount);
		}

		[Fact]
		public void ABoughtPowerUpLevelSetsItsTime()
		{
			// Bat form lasts 8 s; its first level (bought) 12 s.
			TestGame.vStartFresh(200);
			UpgradeManager.vAcquireUpgrade(UpgradeManager.poGetUpgrade("UpgradeBat"));
			vStartRun();
			PowerUpManager.vAddPowerUp(EPowerUp.Bat);
			vFramesAlive(330);
			Assert.True(PowerUpManager.bPowerUpActive(EPowerUp.Bat));
			vFramesAlive(40);
			Assert.False(PowerUpManager.bPowerUpActive(EPowerUp.Bat));
			Assert.Equal(0, Engine.s_nExceptionCount);
		}

		[Fact]
		public void ThePauseMenuPausesResumesRestartsAndQuits()
		{
			TestGame.vStartFresh(200);
			vStartRun();
			PowerUpManager.vAddPowerUp(EPowerUp.Bat);
			TestGame.vRun("frames 10");

			// Pause: the game stands still under the menu: no game time, no gameplay time, no power-up time, sound held;
			// resume, by button or back key, and all of it runs again.
			TestGame.vRun("click PauseButton", "frames 1");
			Assert.True(TestGame.bActive(c_szPause) && !TestGame.bActive(c_szHud));
			float fDistance = Treadmill.poGetInstance().fGetTotalDistance();
			float fGameplay = SessionData.fGetGameplayTime();
			float fWorld = SessionData.fGetTotalGameWorldTime();
			TestGame.vRun("frames 300");
			Assert.True(Time.timeScale == 0.0f && AudioListener.pause);
			Assert.Equal(fDistance, Treadmill.poGetInstance().fGetTotalDistance());
			Assert.Equal(fGameplay, SessionData.fGetGameplayTime());
			Assert.Equal(fWorld, SessionData.fGetTotalGameWorldTime());
			Assert.True(PowerUpManager.bPowerUpActive(EPowerUp.Bat));
			TestGame.vRun("click PauseResume", "frames 5");
			Assert.True(!TestGame.bActive(c_szPause) && TestGame.bActive(c_szHud));
			Assert.True(Time.timeScale == 1.0f && !AudioListener.pause);
			Assert.True(Treadmill.poGetInstance().fGetTotalDistance() > fDistance);
			Assert.True(SessionData.fGetGameplayTime() > fGameplay && SessionData.fGetTotalGameWorldTime() > fWorld);
			vFramesAlive(250);
			Assert.False(PowerUpManager.bPowerUpActive(EPowerUp.Bat));

			// Not in a run (the game not ready), the pause button does nothing.
			SessionData.vSetGameReady(false);
			TestGame.vRun("click PauseButton");
			Assert.False(SessionData.bGetPauseMenuActive() || TestGame.bActive(c_szPause));
			Assert.Equal(1.0f, Time.timeScale);
			SessionData.vSetGameReady(true);
			TestGame.vRun("key Escape", "frames 2");
			Assert.True(TestGame.bActive(c_szPause));
			TestGame.vRun("key Escape", "frames 2");
			Assert.True(!TestGame.bActive(c_szPause) && Time.timeScale == 1.0f);

			// Sound and music off (checked), kept by a restart: the run begins again.
			TestGame.vRun("click PauseButton", "click PauseSound", "click PauseMusic");
			Assert.False(AudioManager.getSoundEnabledState() || AudioManager.getMusicEnabledState());
			PauseMenu poMenu = GameObject.Find(c_szPause).GetComponent<PauseMenu>();
			Assert.True(poMenu.m_SoundCheckbox.isChecked && poMenu.m_MusicCheckbox.isChecked);
			vFramesAlive(5);
			TestGame.vRun("click PauseRestart", "frames 2");
			Assert.True(TestGame.bActive(c_szHud) && Time.timeScale == 1.0f);
			Assert.True(Treadmill.poGetInstance().fGetTotalDistance() < 1.0f);
			vFramesAlive(90);
			TestGame.vRun("click PauseButton");
			Assert.True(poMenu.m_SoundCheckbox.isChecked && poMenu.m_MusicCheckbox.isChecked && !AudioManager.getSoundEnabledState());
			// Sound back on is heard.
			string szOut = TestGame.szOutput(() => TestGame.vRun("click PauseSound", "click PauseResume"));
			Assert.True(AudioManager.getSoundEnabledState() && !poMenu.m_SoundCheckbox.isChecked);
			Assert.Matches("Audio: play ToggleSoundOn on UISoundVoice vol 0\\.32\\r?\\n", szOut);

			// Losing focus, or coming back from the background, pauses a live run.
			TestGame.vRun("focus false");
			Assert.True(TestGame.bActive(c_szPause) && Time.timeScale == 0.0f);
			TestGame.vRun("focus true", "click PauseResume", "pause true", "pause false");
			Assert.True(TestGame.bActive(c_szPause) && AudioListener.pause);

			// Quit: a fade to black, then the main menu.
			TestGame.vRun("click PauseQuit", "frames 60");
			Assert.True(TestGame.bSceneEnabled("Frontend") && !TestGame.bSceneEnabled("Gameplay"));
			Assert.Equal(1.0f, Time.timeScale);

			// Focus lost at the very start of a run goes back to the menu (HUD.ReturnToMenu).
			TestGame.vRun("frames 30");
			vStartRun();
			TestGame.vRun("focus false", "frames 2");
			Assert.True(TestGame.bSceneEnabled("Frontend") && !TestGame.bSceneEnabled("Gameplay"));
			Assert.Equal(0, Engine.s_nExceptionCount);
		}

		[Fact]
		public void MissionsProgressCompleteAndAreRewardedAndReplaced()
		{
			// Only "Run N m on your last heart" is drawn, in slot 0 (the others are priced out for the draw).
			TestGame.vStartFresh(200);
			Mission poMission = MissionManager.poGetMission("Mission1HPNDistance");
			MissionManager poManager = MissionManager.poGetInstance();
			int[] anRewards = Array.ConvertAll(poManager.m_Missions, poEach => poEach.m_Reward);
			Array.ForEach(poManager.m_Missions, poEach => poEach.m_Reward = poEach == poMission ? 1 : 99);
			poManager.vDelete();
			Array.ForEach(poManager.m_Missions, poEach => poEach.m_Reward = anRewards[Array.IndexOf(poManager.m_Missions, poEach)]);
			Assert.Same(poMission, MissionManager.poGetActiveMission(0));
			poMission.m_Goal = 12.0f;

			// A run's distance (on his last heart) is its progress, kept across a restart (leaving the game saves).
			vStartRun();
			TestGame.vRunUntil(() => poMission.fGetProgress() > 4.0f, 60);
			Assert.False(poMission.bComplete());
			TestGame.vRun("click PauseButton", "click PauseQuit", "frames 60", "focus false");
			float fProgress = poMission.fGetProgress();
			TestGame.vRestart(200);
			poMission = MissionManager.poGetActiveMission(0);
			Assert.Equal("Mission1HPNDistance", poMission.m_Lookup);
			Assert.Equal(fProgress, poMission.fGetProgress());
			poMission.m_Goal = 12.0f;

			// Completed in the next run: the popup shows it, then hides (in real time, even paused).
			vStartRun();
			Assert.True(poMission.fGetProgress() >= fProgress);
			TestGame.vRunUntil(() => poMission.bComplete(), 90);
			TestGame.vRun("click PauseButton");
			MissionListItem poDetails = MissionManager.poGetInstance().m_missionCompletePopup.m_missionDetails;
			Assert.True(poDetails.gameObject.activeInHierarchy);
			Assert.Equal(poMission.szGetText(), poDetails.m_TextLabel.text);
			Assert.StartsWith("Run 12 m on your last heart", poDetails.m_TextLabel.text);
			Assert.True(TestGame.bActive(c_szPause + "/Missions/Mission0/CompleteMark"));
			TestGame.vRun("frames 150");
			Assert.False(poDetails.gameObject.activeInHierarchy);

			// The run's end gives the reward (rank points) and draws a new mission for the slot.
			TestGame.vRun("click PauseQuit", "frames 60");
			Assert.Equal(1, RankManager.nGetPoints());
			Assert.False(poMission.bActive());
			Mission poNew = MissionManager.poGetActiveMission(0);
			Assert.True(poNew != null && poNew != poMission && poNew.bActive() && !poNew.bComplete());
			Assert.Equal(3, MissionManager.nGetActiveMissions());
			Assert.Equal(0, Engine.s_nExceptionCount);
		}

		[Fact]
		public void FloatingTextsFloatAndFadesFade()
		{
			TestGame.vStartFresh(200);
			vStartRun();

			// Points given show over their giver for a while.
			SessionData.vEntitySetScore(5.0f, LeVamp.poGetTransform().position);
			HUDText poText = GameObject.Find("/Root_Gameplay/HUD Camera/FloatingHUDText").GetComponentInChildren<HUDText>();
			Assert.True(poText.isVisible);
			Assert.NotNull(poText.GetComponent<UIFollowTarget>().target);
			// A manager made after the first is gone (as a scene loaded again makes one) pools texts of its own.
			FloatingHUDTextManager poOld = GameObject.Find("/Root_Gameplay/HUD Camera/FloatingHUDText").GetComponent<FloatingHUDTextManager>();
			GameObject poNew = new GameObject("FloatingHUDText");
			poNew.SetActive(false);
			poNew.transform.parent = poOld.transform.parent;
			poNew.AddComponent<FloatingHUDTextManager>().prefab = poOld.prefab;
			UnityEngine.Object.Destroy(poOld.gameObject);
			TestGame.vRun("frames 1");
			poNew.SetActive(true);
			SessionData.vEntitySetScore(5.0f, LeVamp.poGetTransform().position);
			poText = poNew.GetComponentInChildren<HUDText>();
			Assert.True(poText.isVisible);
			TestGame.vRun("click PauseButton", "frames 70");
			Assert.False(poText.isVisible);

			// Quitting fades to black, then back from black on the main menu.
			UISprite poFade = FullscreenFade.poGetInstance().GetComponent<UISprite>();
			TestGame.vRun("click PauseQuit", "frames 15");
			Assert.True(poFade.color.a > 0.0f && poFade.color.a < 1.0f);
			TestGame.vRun("frames 16");
			Assert.True(TestGame.bSceneEnabled("Frontend"));
			Assert.True(poFade.color.a > 0.5f);
			TestGame.vRun("frames 20");
			Assert.Equal(0.0f, poFade.color.a);
			Assert.Equal(0, Engine.s_nExceptionCount);
		}

		[Fact]
		public void ACharmTakesEffectOncePerEnableAndRun()
		{
			TestGame.vStartFresh(200);
			vStartRun();
			LeVampHealth poHealth = LeVamp.poGetHealth();
			CharmCurseManager poManager = CharmCurseManager.poGetInstance();

			// Not enabled, or not owned: nothing.
			Assert.False(poManager.bActivateItem(ECharmCurse.Rejuvenation));
			Assert.False(CharmCurseManager.bEnableItem(ECharmCurse.Rejuvenation));

			// Rejuvenation, activated as it is enabled: full health, once.
			CharmCurseManager.vIncrementItem(ECharmCurse.Rejuvenation, 2);
			Assert.True(CharmCurseManager.bEnableItem(ECharmCurse.Rejuvenation));
			Assert.Equal(poHealth.fGetMaxHealth(), poHealth.fGetHealth());
			Assert.False(CharmCurseManager.bEnableItem(ECharmCurse.Rejuvenation));
			Assert.Equal(1, CharmCurseManager.nGetCount(ECharmCurse.Rejuvenation));
			poHealth.vSetHealth(2.0f);
			Assert.False(poManager.bActivateItem(ECharmCurse.Rejuvenation));
			Assert.Equal(2.0f, poHealth.fGetHealth());

			// Holy water: down to the last heart; not again in this run.
			CharmCurseManager.vIncrementItem(ECharmCurse.MaxCharm);
			Assert.True(CharmCurseManager.bEnableItem(ECharmCurse.MaxCharm));
			Assert.Equal(1.0f, poHealth.fGetHealth());
			poHealth.vSetHealth(3.0f);
			Assert.False(poManager.bActivateItem(ECharmCurse.MaxCharm));
			Assert.Equal(3.0f, poHealth.fGetHealth());

			// A new run resets the run's picks: enabled again (one more owned), it fires again.
			TestGame.vRun("click PauseButton", "click PauseRestart", "frames 2");
			Assert.False(CharmCurseManager.bItemEnabled(ECharmCurse.Rejuvenation));
			Assert.Equal(1.0f, poHealth.fGetHealth());
			Assert.True(CharmCurseManager.bEnableItem(ECharmCurse.Rejuvenation));
			Assert.Equal(poHealth.fGetMaxHealth(), poHealth.fGetHealth());
			Assert.Equal(0, Engine.s_nExceptionCount);
		}
	}
}
