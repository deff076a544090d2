using UnityEngine;

// LeCryptMenuScreen is the screen seen when the user pressed 
// the 'shrine' menu button
public class LeCryptMenuScreen : MonoBehaviour
{
	/// <summary>
	/// Two store scene variants; m_useClippedGeneralStore picks which one every store button loads.
	/// </summary>
	private const string c_generalStoreSceneName = "GeneralStore";
	private const string c_clippedGeneralStoreSceneName = "GeneralStoreWithClipping";
	
	private MainMenuScreen m_mainMenuScreen;

	public GameObject m_exitButton;  
	
	public AudioClip m_leCryptMenuInvoked;
	
	public bool m_useClippedGeneralStore;

    
    public UILabel m_NewClothesLabel;
    public UILabel m_NewCharmsLabel;

    /// <summary>
    /// Static, so it is shared by every instance and outlives this screen.
    /// </summary>
    public static bool m_PreviousPurchaseFailed = false;

    private static bool m_bOpenStoreWithFade = false;
    public static bool openStoreWithFade
    {
        get { return m_bOpenStoreWithFade; }
        set { m_bOpenStoreWithFade = value; }
    }

    /// <summary>
    /// Static so the chosen store tab survives after this screen is disabled and the store scene
    /// loads.
    /// </summary>
    private static GeneralStore.eStoreType m_eSelectedStore = GeneralStore.eStoreType.None;
    public static GeneralStore.eStoreType selectedStore
    {
        get { return m_eSelectedStore; }
        set { m_eSelectedStore = value; }
    }

    /// <summary>
    /// Gates every button handler; cleared by the film button and OnDisable, set again by OnEnable.
    /// </summary>
    private bool m_fButtonsActive = true;
	
	public static bool CryptOpen = false;
	
	// Make sure the MainMenuScreen object reference is initialized
	void Awake()
	{
		InitializeMainMenuScreenObjectReferences();
	}
	
	/// <summary>
	/// Fills only the exit button targets left null in the inspector, and only when both the exit
	/// button and MainMenuScreen exist.
	/// </summary>
	void InitializeMainMenuScreenObjectReferences()
    {
        if (m_mainMenuScreen == null)
        {
            // Finds the object by its exact name, so renaming MainMenuScreen in the scene leaves
            // this reference null.
            GameObject mainMenuScreenObj = GameObject.Find("MainMenuScreen");
            if (mainMenuScreenObj)
            {
                m_mainMenuScreen = mainMenuScreenObj.GetComponent<MainMenuScreen>();
            }
        }
		
        if (m_exitButton && m_mainMenuScreen)
        {
            UIButtonMessage uiButtonMessage = m_exitButton.GetComponent<UIButtonMessage>();
            if (uiButtonMessage && uiButtonMessage.target == null)
            {
                uiButtonMessage.target = m_mainMenuScreen.gameObject;
            }
			
            UIButtonActivate uiButtonActivate = m_exitButton.GetComponent<UIButtonActivate>();
            if (uiButtonActivate && uiButtonActivate.target == null)
            {
            }
			
            UIButtonTween[] uiButtonTweens = m_exitButton.GetComponents<UIButtonTween>();
            foreach (UIButtonTween uiButtonTween in uiButtonTweens)
            {
                // if UIButtonTween is enabled and we need to initialize its target
                if (uiButtonTween.enabled)
                {
                    // Only a forward tween with EnableThenPlay gets a target: the main menu's
                    // show-sub-menus button. Reverse tweens with no target are left alone.
                    if (uiButtonTween.playDirection == AnimationOrTween.Direction.Reverse && uiButtonTween.tweenTarget == null)
                    {
                        // don't need to do anything here
                    }
                    // otherwise, we're playing forwards
                    else if (uiButtonTween.playDirection == AnimationOrTween.Direction.Forward && uiButtonTween.tweenTarget == null)
                    {
                        // only when the target is enabled and then played
                        if (uiButtonTween.ifDisabledOnPlay == AnimationOrTween.EnableCondition.EnableThenPlay)
                        {
                            uiButtonTween.tweenTarget = m_mainMenuScreen.m_showSubMenusButton.gameObject;
                        }
                    }
                }
            }
        }
    }
	
	// Use this for initialization
	void Start ()
    {
        BatsStoreKitEventListener.vUpdateProductList();
    }

    // Update is called once per frame
    void Update ()
    {
        // Escape (the Android back key) is routed through the exit button's own OnClick, so it
        // behaves like a tap. m_exitButton must be assigned.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            m_exitButton.SendMessage("OnClick");
        }
    }

    // This is called when the game object is renabled.
    // We also need to reset this on reload.
    void OnEnable()
    {
        // A stored flag of 1 or more hides the "new" badge. With no key set it defaults to 0 and
        // the badge shows.
        if (PlayerPrefs.GetInt("NewLeCryptClothes", 0) >= 1)
        {
            m_NewClothesLabel.gameObject.SetActive(false);
        }
        else
        {
            m_NewClothesLabel.gameObject.SetActive(true);
        }

        if (PlayerPrefs.GetInt("NewLeCryptCharms", 0) >= 1)
        {
            m_NewCharmsLabel.gameObject.SetActive(false);
        }
        else
        {
            m_NewCharmsLabel.gameObject.SetActive(true);
        }
        // Re-enabling also re-arms the buttons after the film button cleared the flag.
        CryptOpen = true;
        m_fButtonsActive = true;
		AudioManager.vPlayUISound(m_leCryptMenuInvoked, 1f, 1f);
    }
	
	void OnDisable()
    {
        CryptOpen = false;
        m_fButtonsActive = false;
    }

    /// <summary>
    /// Regaining focus disables the main menu's start button again. Losing focus only clears
    /// CryptOpen.
    /// </summary>
    void OnApplicationFocus(bool p_fFocus)
    {
        if (p_fFocus)
        {
            CryptOpen = true;

            // don't allow player to play another game, while in LeCrypt
            if (m_mainMenuScreen)
            {
                m_mainMenuScreen.SetStartButtonEnabled(false);
            }
        }
        else
        {
            CryptOpen = false;
        }
    }

    void DisableLeCrypt()
    {
        // The scene is unloaded first, then the start button is enabled again if the main menu was
        // found.
        SceneManager.UnloadScene("LeCryptMenuScreen");
		
        if (m_mainMenuScreen)
        {
            m_mainMenuScreen.SetStartButtonEnabled(true);
        }
    }

    // public 'call back' function destination when pressing the bottom left button
    void AchievementsButtonPressed()
    {
        if (m_fButtonsActive)
        {
            SocialManager.ShowAchievements();
        }
    }

    // public 'call back' function destination when pressing the middle button
    void CharmsButtonPressed ()
    {
        if (m_fButtonsActive)
        {
            // Each store button sets the tab first, then starts the store music, loads the store
            // scene, and finally disables Frontend and this screen.
            m_eSelectedStore = GeneralStore.eStoreType.Charms;
			AudioManager.vPlayLoopingMusicCue(AudioManager.LoopingMusicCue.AAR);
            SceneManager.LoadScene((m_useClippedGeneralStore) ? c_clippedGeneralStoreSceneName : c_generalStoreSceneName);
            SceneManager.DisableScene("Frontend");
            SceneManager.DisableScene("LeCryptMenuScreen");
        }
    }

    // public 'call back' function destination when pressing the middle left button

    void ClothingButtonPressed()
    {
        if (m_fButtonsActive)
        {
            m_eSelectedStore = GeneralStore.eStoreType.Clothes;
			AudioManager.vPlayLoopingMusicCue(AudioManager.LoopingMusicCue.AAR);
            SceneManager.LoadScene((m_useClippedGeneralStore) ? c_clippedGeneralStoreSceneName : c_generalStoreSceneName);
            SceneManager.DisableScene("Frontend");
            SceneManager.DisableScene("LeCryptMenuScreen");
        }
    }

    // public 'call back' function destination when pressing the bottom middle button
    void FilmButtonPressed ()
    {
        if (m_fButtonsActive)
		{
			// Cleared before the fade starts, so further taps during the fade are ignored.
			m_fButtonsActive = false;
			
			// The method name passed to the fade must match PlayIntroCinema below.
			FullscreenFade.FadeToBlack("PlayIntroCinema", gameObject, 0.0f);
        }
    }
	
	void PlayIntroCinema ()
	{
		SceneManager.LoadScene("IntroCinema");
		SceneManager.DisableScene("Frontend");
		SceneManager.DisableScene("LeCryptMenuScreen");
        // Switches back to the menu camera once the cinema scene is loaded.
        CameraManager.Instance().SetActiveCamera("Menu Camera");
	}

    // public 'call back' function destination when pressing the bottom right button
    void BancButtonPressed()
    {
        if (m_fButtonsActive)
        {
            m_eSelectedStore = GeneralStore.eStoreType.Bank;
			AudioManager.vPlayLoopingMusicCue(AudioManager.LoopingMusicCue.AAR);
            SceneManager.LoadScene((m_useClippedGeneralStore) ? c_clippedGeneralStoreSceneName : c_generalStoreSceneName);
            SceneManager.DisableScene("Frontend");
            SceneManager.DisableScene("LeCryptMenuScreen");
        }
    }

    // public 'call back' function destination when pressing the middle right button
    void PowerUpsButtonPressed()
    {
        if (m_fButtonsActive)
        {
            m_eSelectedStore = GeneralStore.eStoreType.PowerUps;
			AudioManager.vPlayLoopingMusicCue(AudioManager.LoopingMusicCue.AAR);
            SceneManager.LoadScene((m_useClippedGeneralStore) ? c_clippedGeneralStoreSceneName : c_generalStoreSceneName);
            SceneManager.DisableScene("Frontend");
            SceneManager.DisableScene("LeCryptMenuScreen");
        }
    }

    // public 'call back' function destination when pressing the top left button
    void ProfileButtonPressed ()
    {
        if (m_fButtonsActive)
        {
            SceneManager.LoadScene("ProfileScreenWithClipping");
            SceneManager.DisableScene("Frontend");
            SceneManager.DisableScene("LeCryptMenuScreen");
        }
    }
		
    // public 'call back' function destination when pressing the top middle button
    void UpgradesButtonPressed ()
    {
        if (m_fButtonsActive)
        {
            m_eSelectedStore = GeneralStore.eStoreType.Upgrades;
			AudioManager.vPlayLoopingMusicCue(AudioManager.LoopingMusicCue.AAR);
            SceneManager.LoadScene((m_useClippedGeneralStore) ? c_clippedGeneralStoreSceneName : c_generalStoreSceneName);
            SceneManager.DisableScene("Frontend");
            SceneManager.DisableScene("LeCryptMenuScreen");
        }
    }
}
