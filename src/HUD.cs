/*
 * Runs the in-game HUD as a scene singleton: it shows Jitterbean pickup buttons, syncs the pause
 * button with tutorial pauses, and drives the charm/curse selection menu. Jitterbean state lives
 * in static fields, so the static SpawnJitterbeanPowerup only picks a slot and raises a flag.
 * Update consumes that flag on the next frame to show the button, play panned audio and start a
 * display timer, then hides the button when the timer runs out. The charm/curse menu opens when a
 * run begins and closes, after an optional timed countdown, once the treadmill distance passes
 * CharmCurseMenuMaxDistance.
 */
using UnityEngine;
using System;


public class HUD : MonoBehaviour
{
	/// <summary>
	/// Slot of the Jitterbean button now on screen, or -1 when none is showing; both Update and
	/// SpawnJitterbeanPowerup read it.
	/// </summary>
	private static int m_currentJitterbeanIndex = -1;

	public PauseMenu m_pauseMenu;
	public GameObject m_pauseButton;
	/// <summary>
	/// The first PauseGame call only sets this flag, so that call never opens the pause menu.
	/// </summary>
	private bool m_bPauseButtonHasInitialized = false;
	public UIButton[] m_jitterbeanButtons;
	/// <summary>
	/// Cached in Start so the static spawn method can pick a slot without an instance; it stays 0
	/// until Start has run, and spawning is ignored until then.
	/// </summary>
	private static int m_numJitterbeanButtons;
	private AudioSource m_AudioSource;
	
	// Jitterbean management preferences
	public float m_jitterbeanDisplayDuration = 2.0f;
	private static bool m_initialized = false;
	/// <summary>
	/// Seconds left before the current Jitterbean is hidden; reloaded from
	/// m_jitterbeanDisplayDuration on each spawn.
	/// </summary>
	private static float m_jitterbeanTimer;
	private static bool m_jitterbeanHasBeenSpawned = false;
	/// <summary>
	/// Shared with DeactivateJitterbean so a hide-tween callback does not deactivate a button that
	/// a later spawn wants visible.
	/// </summary>
	private static bool m_jitterbeanPickupShouldBeVisible = false;
	
	// Singleton
	private static HUD s_poSingleton;
	public static HUD poGetInstance()
	{
		return s_poSingleton;
	}
	public static bool bIsInitialized
	{
		get { return m_initialized; }
	}
		
	private void OnApplicationFocus(bool p_fFocus)
	{
		if(p_fFocus == true && RejuvDialog.Instance != null)
		{
			// Hide the HUD so Rejuv Dialog gets focus
			gameObject.SetActive(false);
		}
	}
		
	/// <summary>
	/// Clears the menu flag and stops the pending close countdown and its audio. The next Update
	/// can then reopen the menu if the run distance is still under 2.5.
	/// </summary>
	public void vResetHUD()
	{
		m_fCharmCurseMenuShowing = false;
		StopCoroutine("ieBeginCloseCharms");
		TimerAudio.Stop();
		CharmCurseTween.Reset();
	}
	
	public UIGrid CharmCurseGrid;
	public TweenAlpha CharmCurseTween;
	public CharmCurseItem[] CharmCurseItems = new CharmCurseItem[6];
	private bool m_fCharmCurseMenuShowing = false;
	public float CharmCurseMenuMaxDistance = 40.0f;
	
	public UIGrid ActiveCharmsGrid;
	public TweenScale[] ActiveCharms = new TweenScale[6];
	/// <summary>
	/// Cached enabled-charm count; Update rebuilds the active-charm icons only when this differs
	/// from CharmCurseManager's count.
	/// </summary>
	private int m_nActiveCharmCount = 0;
	public TweenAlpha LivreFreeFlash;
	public AudioSource TimerAudio;
	public AudioClip CharmSFX;
	public AudioClip CurseSFX;
	/// <summary>
	/// Number of charm/curse items shown in the last menu setup; if it is zero, closing skips the
	/// timed countdown.
	/// </summary>
	private int m_nCCCount = 0;
	
	private void Awake()
	{
		if(HUD.s_poSingleton)
		{
			// Destroy(this) removes only this component, so a second HUD's GameObject stays in the
			// scene.
			Destroy(this); // Do not allow multiple HUDs
		}
		else
		{
			HUD.s_poSingleton = this;
			m_AudioSource = audio;
			AudioManager.vRegisterAudioSource(m_AudioSource);
		}
	}
	
	private void Start()
	{
		// When the inspector array is empty, this fallback collects child UIButtons whose name
		// contains "Jitterbean". GetComponentsInChildren skips inactive children by default.
		if (m_jitterbeanButtons.Length == 0)
		{
			Debug.LogWarning("The HUD's Jitterbean Button references are missing!  Attempting to locate now... ");
			UIButton[] buttons = GetComponentsInChildren<UIButton>();
			System.Collections.Generic.List<UIButton> foundButtons = new System.Collections.Generic.List<UIButton>();
			for (int i = 0; i < buttons.Length; i++)
			{
				if (buttons[i].name.Contains("Jitterbean"))
				{
					foundButtons.Add(buttons[i]);
				}
			}
			m_jitterbeanButtons = foundButtons.ToArray();
			if (m_jitterbeanButtons.Length == 0)
			{
				Debug.LogError("Could not locate valid references for the HUD's Jitterbean Buttons!");
				FlurryAgent.Instance.onError("Err", "Could not locate valid references for the HUD's Jitterbean Buttons!", this.ToString());
			}
		}
		
		m_numJitterbeanButtons = m_jitterbeanButtons.Length;
		
		LeVamp.vDisableHUD();
		m_initialized = true;
	}
	
	private void OnEnable()
	{
		// init
		m_nActiveCharmCount = int.MaxValue;
		
		// Reset Jitterbean stuff.
		m_currentJitterbeanIndex = -1;
		
		Input.multiTouchEnabled = true;
		
		// Unity calls OnEnable before Start on the first activation, so Start is run here to fill
		// the button array before the loop below hides the buttons.
		if (!m_initialized)
		{
			Start();
		}
		
		foreach(UIButton currentButton in m_jitterbeanButtons)
		{
			currentButton.gameObject.SetActive(false);
		}
	}
	
	private void OnDisable()
	{
		if (PowerUpsHUDManager.poGetInstance())
		{
			PowerUpsHUDManager.poGetInstance().ShowBackground(false);
		}
		
		Input.multiTouchEnabled = false;
	}
	
	private void Update()
	{
		// Escape acts as a pause-button click only while no object named Root_RejuvDialog exists.
		// The early return skips the rest of this frame's HUD work.
		if(Input.GetKeyDown(KeyCode.Escape) && GameObject.Find("Root_RejuvDialog") == null && m_pauseButton.activeSelf)
		{
			m_pauseButton.SendMessage("OnClick");
			return;
		}
			
			
		// Consumes the flag set by SpawnJitterbeanPowerup, so the spawn is handled on the main
		// update loop.
		if (m_jitterbeanHasBeenSpawned)
		{
			m_jitterbeanTimer = m_jitterbeanDisplayDuration;
			PlayJitterbeanButtonAnimation(m_currentJitterbeanIndex, true);
			m_jitterbeanHasBeenSpawned = false;
			
			// Positional audio for jitter beans
			switch(m_currentJitterbeanIndex)
			{
			case 1:
				m_AudioSource.pan = -0.75f;
				break;
			case 2:
				m_AudioSource.pan = 0.75f;
				break;
			default:
				m_AudioSource.pan = 0;
				break;
			}
			
			m_AudioSource.Play();
		}

		// Update the Jitterbean's display duration
		if (m_jitterbeanTimer > 0.0f)
		{
			m_jitterbeanTimer -= Time.deltaTime;
		}
		
		// Once the Jitterbean's display duration expires, turn it off.
		if (m_jitterbeanTimer <= 0.0f && m_currentJitterbeanIndex > -1)
		{
			PlayJitterbeanButtonAnimation(m_currentJitterbeanIndex, false);
			m_currentJitterbeanIndex = -1;
			
			m_AudioSource.Stop();
			m_AudioSource.pan = 0;
		}
		
		if (m_pauseButton)
		{
			// The button must be hidden while the tutorial is paused and shown otherwise;
			// SetActive is called only when the current state disagrees.
			if(m_pauseButton.activeSelf == TutorialManager.bTutorialPaused())
			{
				m_pauseButton.SetActive(!TutorialManager.bTutorialPaused());
			}
		}
	
		// Opens the menu once per run while the distance is under 2.5; the showing flag stops it
		// reopening on every frame.
		if(SessionData.bGameReady() && Treadmill.poGetInstance().fGetTotalDistance() < 2.5f && !m_fCharmCurseMenuShowing)
		{
			OpenCharmCurseMenu(true);
		}
		
		// Clearing the flag before starting the coroutine makes this branch fire only once.
		if(Treadmill.poGetInstance().fGetTotalDistance() > CharmCurseMenuMaxDistance && m_fCharmCurseMenuShowing)
		{
			m_fCharmCurseMenuShowing = false;
			StartCoroutine("ieBeginCloseCharms", 3.0f);
		}
		
		if(m_nActiveCharmCount != CharmCurseManager.nGetEnabledCharmCount())
		{
			m_nActiveCharmCount = CharmCurseManager.nGetEnabledCharmCount();
			
			// Update it
			for(int i = 0; i < CharmCurseItems.Length; i++)
			{
				ECharmCurse eItemToShow = CharmCurseItems[i].CharmCurseType;
				if(CharmCurseManager.bItemEnabled(eItemToShow))
				{
					// Enable charm
					if(!ActiveCharms[i].gameObject.activeSelf)
					{
						ActiveCharms[i].gameObject.SetActive(true);
						ActiveCharms[i].Play(true);	
					}
				}
				else
				{
					// Make sure it's off
					if(ActiveCharms[i].gameObject.activeSelf)
					{
						ActiveCharms[i].Play(false);
						ActiveCharms[i].gameObject.SetActive(false);
					}
				}
			}
			
			// Set the grid size
			ActiveCharmsGrid.transform.localPosition = new Vector3(- 49 * m_nActiveCharmCount + 25, 0, 0);
			ActiveCharmsGrid.Reposition();
		}
	}
	
	public void vStartLivreFreeCountdown()
	{
		LivreFreeFlash.enabled = true;
		LivreFreeFlash.Play(true);
	}
	
	#region JitterbeanManagement
	// DEBUG ONLY - Spawns a Jitterbean at a random location instantly.
	public void SpawnJitterbeanPowerupTest()
	{
		SpawnJitterbeanPowerup();
	}
	
	/// <summary>
	/// Static, so other code can request a Jitterbean without a HUD reference. It does nothing
	/// until Start has counted at least one button.
	/// </summary>
	public static void SpawnJitterbeanPowerup()
	{
		if(m_numJitterbeanButtons > 0)
		{
			
			// A Jitterbean still showing keeps its slot, so it is shown again and none is left behind.
			if(m_currentJitterbeanIndex < 0)
			{
				// Unity's integer Random.Range excludes the upper bound, so the slot is always a
				// valid button index.
				m_currentJitterbeanIndex = UnityEngine.Random.Range(0, m_numJitterbeanButtons); // Picks a random Jitterbean slot to show
			}
			
			// Resume game logic on update
			m_jitterbeanHasBeenSpawned = true;
		}
	}
	#endregion
	
	#region Button Management	
	public void ReturnToMenu()
	{
		if (!this.m_pauseMenu)
		{
			return;
		}

		this.m_pauseMenu.ReturnToMainMenu();
	}

	public void PauseGame()
	{
		if(m_bPauseButtonHasInitialized == false)
		{
			m_bPauseButtonHasInitialized = true;
			return;
		}

		if(TutorialManager.bTutorialPaused() || !SessionData.bGameReady())
		{
			return;
		}
		
		if (!this.m_pauseMenu || this.m_pauseMenu.gameObject.activeInHierarchy)
		{
			return;
		}

		this.m_pauseMenu.gameObject.SetActive(true);
		this.gameObject.SetActive(false);
		SessionData.vSetPauseMenuActive(true);
	}
	
	#endregion Button Management
	
	#region Animation
	
	/// <summary>
	/// The upper-bound check skips out-of-range slots. Showing activates the button and plays its
	/// tweens forward; hiding only disables the collider and plays the tweens in reverse.
	/// Deactivation is left to the tween-complete callback.
	/// </summary>
	private void PlayJitterbeanButtonAnimation(int nIndex, bool bShow)
	{
		if(m_numJitterbeanButtons > nIndex)
		{
			m_jitterbeanPickupShouldBeVisible = bShow;
			if (bShow)
			{
				m_jitterbeanButtons[nIndex].gameObject.SetActive(true);
			}
			
			// Enable collider
			BoxCollider collider = m_jitterbeanButtons[nIndex].GetComponent<BoxCollider>();
			if(collider)
			{
				collider.enabled = bShow;
			}
	
			// Check for tween position availability
			TweenPosition tweenPosition = m_jitterbeanButtons[nIndex].GetComponent<TweenPosition>();
			if (tweenPosition)
			{
				tweenPosition.Play(bShow);
			}
			
			// Check for tween rotation availability
			TweenRotation tweenRotation = m_jitterbeanButtons[nIndex].GetComponent<TweenRotation>();
			if (tweenRotation)
			{
				tweenRotation.Play(bShow);
			}
		}
	}
	
	/// <summary>
	/// The collider doubles as a one-shot guard: the first click disables it, and later clicks on
	/// the same showing return early. The button itself stays until the display timer hides it.
	/// </summary>
	private void JitterbeanButtonClicked(GameObject goSender)
	{
		BoxCollider jitterbeanCollider = goSender.GetComponent<BoxCollider>();
		if (jitterbeanCollider)
		{
			if (jitterbeanCollider.enabled == false)
			{
				return;
			}
			jitterbeanCollider.enabled = false;
		}
		
		PowerUpManager.vAddPowerUp(EPowerUp.Jitterbean);
		m_AudioSource.Stop();
		m_AudioSource.pan = 0;
	}
	
	// Deactivate Jitterbean
	private void DeactivateJitterbean(object go)
	{	
		// The tween complete callback may fire multiple times.
		// Check to see if there is another Jitterbean out there that should be visible.  
		// If so, ignore this OnComplete callback.
		
		if (!m_jitterbeanPickupShouldBeVisible)
		{
			UITweener poTweener = go as UITweener;
			if (poTweener)
			{
				poTweener.gameObject.SetActive(false);
			}
		}
	}
	
	#endregion

	// Charm and Curse Stuff
	private System.Collections.IEnumerator ieBeginCloseCharms(float p_rTime)
	{
		m_fCharmCurseMenuShowing = false;

		if(m_nCCCount != 0)
		{
			TimerAudio.Play();
			yield return new WaitForSeconds(p_rTime);
			TimerAudio.Stop();
		}
		
		OpenCharmCurseMenu(false);
	}
		
	private void OpenCharmCurseMenu(bool t_fOpen)
	{
		// This is started by name, so stopping by the same name cancels a pending close whenever
		// the menu is opened or closed.
		StopCoroutine("ieBeginCloseCharms");
		if(t_fOpen)
		{
			m_fCharmCurseMenuShowing = true;
			CharmCurseTween.Play(true);
			// Opening hides all active-charm icons; Update reveals them again once the
			// enabled-charm count changes.
			foreach(UITweener tween in ActiveCharms)
			{
				tween.gameObject.SetActive(false);
			}
			
			InitializeCharmCurseSelection();
		}
		else
		{
			// Save everything
			PersistentData.vSave();
			SessionData.vClampMultiplier();
			
			m_fCharmCurseMenuShowing = false;
			CharmCurseTween.Play(false);
			
			// An enabled LivreFree item is activated at the moment the menu closes.
			if(CharmCurseManager.bItemEnabled(ECharmCurse.LivreFree))
			{
				CharmCurseManager.poGetInstance().bActivateItem(ECharmCurse.LivreFree);
			}
			
	
		}
	}
	
	// Toggle just the CC items gameObjects. Actual activating of charm/curse is found in CharmCurseItem.
	private void InitializeCharmCurseSelection()
	{
		// Resets the level first, then shows only the items whose type is a key in the manager's
		// count dictionary. Each shown item gets its collider re-enabled for a new pick.
		CharmCurseManager.vResetLevel();
		
		System.Collections.Generic.Dictionary<ECharmCurse, int> dictCharmCurseCount = CharmCurseManager.dictGetCharmCurseCount();
		m_nCCCount = 0;
		
		// do it. Toggle it
		foreach(CharmCurseItem item in CharmCurseItems)
		{
			if(dictCharmCurseCount.ContainsKey(item.CharmCurseType))
			{
				m_nCCCount++;
				item.gameObject.SetActive(true);
				item.collider.enabled = true;
				item.vShowIcon();
				item.vHideVFX();
			}
			else
			{
				item.gameObject.SetActive(false);
			}
		}
		
		// Spoof a position
		float fGridWidth = CharmCurseGrid.cellWidth * m_nCCCount;
		CharmCurseGrid.transform.localPosition = new Vector3(-fGridWidth / 2.0f + 100.0f, CharmCurseGrid.transform.localPosition.y, 0);
		
		CharmCurseGrid.Reposition();	
	}
	
	private void ActivateCharmCurse(GameObject t_goSender)
	{
		CharmCurseItem poItem = t_goSender.GetComponent<CharmCurseItem>();
		// The item reacts only when the manager accepts the enable. Disabling its collider then
		// stops the same item being picked twice.
		if(poItem && CharmCurseManager.bEnableItem(poItem.CharmCurseType, true))
		{
			poItem.collider.enabled = false;
			poItem.vShowVFX();
			poItem.vHideIcon();
			
			if(poItem.CharmCurseType == ECharmCurse.LivreFree)
			{
				// Set the flash to be on
				LivreFreeFlash.alpha = 1.0f;
				LivreFreeFlash.enabled = false;
			}
			
			// Enum values below NumCurses count as charms, the rest as curses, and each group gets its
			// own sound.
			if((int)poItem.CharmCurseType < (int)ECharmCurse.NumCurses)
			{
				// CHARM
				AudioManager.vPlayUISound(CharmSFX, 1.0f, 1.0f);
				
			}
			else 
			{
				// CURSE
				AudioManager.vPlayUISound(CurseSFX, 1.0f, 1.0f);
			}
			
		}
	}
}
