/*
 * Pause screen that keeps its sound and music checkboxes in step with the audio manager, maps
 * Escape to its resume button, and either restarts the level or returns to the front end. It hides
 * itself after its first Start, and again on regaining focus while RejuvDialog.Instance is set.
 * UnPauseGame shows the HUD again. Returning to the menu turns off every collider under the menu
 * during a fade to black, and OnEnable turns them back on.
 */
using UnityEngine;


public class PauseMenu : IgnoreTimeScale
{
	#region PUBLIC MEMBERS
	public HUD						m_HUD;
	public UICheckbox				m_SoundCheckbox;
	public UICheckbox				m_MusicCheckbox;
	public GameObject				ResumeButton;
	#endregion

	#region DATA MEMBERS
	private bool					m_bSoundEnabled;
	private bool					m_bMusicEnabled;
	#endregion
	
	#region ENGINE API
	private void Awake() 
	{
	}

	private void Update( )
	{
		// Escape acts as a resume click only when no Root_RejuvDialog object is found and the
		// resume button is active, so the key does nothing while that dialog is shown.
		if ( Input.GetKeyDown( KeyCode.Escape ) )
		{
			GameObject oRejuvDialog = GameObject.Find( "Root_RejuvDialog" );
			if ( oRejuvDialog == null )
			{
				if( ResumeButton.activeSelf )
				{	
					ResumeButton.SendMessage("OnClick");
				}
			}
		}
	}
	
	private void OnApplicationFocus( bool p_fFocus )
	{
		if( p_fFocus && RejuvDialog.Instance )
		{
			gameObject.SetActive( false );
		}
	}
	
	protected override void OnEnable()
	{
		base.OnEnable();

		m_bSoundEnabled = AudioManager.getSoundEnabledState();
		m_bMusicEnabled = AudioManager.getMusicEnabledState();	

		// Each checkbox shows the inverse of its enabled state, so checked means that sound or
		// music is off.
		m_SoundCheckbox.isChecked = !m_bSoundEnabled;
		m_MusicCheckbox.isChecked = !m_bMusicEnabled;
		
		MissionMenuManager oMMMan = GetComponentInChildren<MissionMenuManager>();
		if( oMMMan )
		{
			Animation oAnimation = GetComponentInChildren<MissionMenuManager>().animation;
			if( oAnimation )
			{
				oAnimation.playAutomatically = false;
		        ActiveAnimation.Play( oAnimation, "PauseMenuMissionListShow", AnimationOrTween.Direction.Forward );
			}
		}
	
		// Restores the colliders that PrepareToReturnToMainMenu turned off, so the buttons respond
		// on the next pause.
		EnabledAllColliders();
	}
	
	private void Start() 
	{
		// Start runs once, after the first OnEnable, which hides the menu; later showings run only
		// OnEnable.
		gameObject.SetActive( false );
	}
	#endregion

	#region PRIVATE HELPER
	void UnPauseGame()
	{
		// Without a HUD reference nothing is shown or hidden, and the pause flag stays set.
		if( m_HUD )
		{
			m_HUD.gameObject.SetActive( true );
			gameObject.SetActive( false );
			
			SessionData.vSetPauseMenuActive( false );	
		}
	}
	#endregion

	#region CALLBACKS
	void RestartLevel( )
	{
		UnPauseGame();
		m_HUD.vResetHUD();

		LeVamp.vFlurrySession( "Restart" );

		LeVamp.vOnPreDisable();

        // Turns the Gameplay scene off and then on again to restart it.
        SceneManager.DisableScene( "Gameplay" );
		SceneManager.EnableScene( "Gameplay" );

		CameraManager.Instance().SetActiveCamera( "Gameplay Camera" );
		BLSEnvironmentManager.poGetInstance().vReset();
		BLSEnvironmentManager.poGetInstance().gameObject.SetActive(true);
		
		AudioManager.vStopCurrentLoopingMusicCue();
		AudioManager.vPlayLoopingMusicCue(AudioManager.LoopingMusicCue.Gameplay);
		
		AudioManager.vResetPowerUpCount();
		CharmCurseManager.vResetLevel();
	}
	
	public void PrepareToReturnToMainMenu()
	{
		// Turning off the colliders first stops further button presses while the screen fades.
		DisableAllColliders();
		FullscreenFade.FadeToBlack("ReturnToMainMenu", gameObject);
	}
	
	public void ReturnToMainMenu( )
	{
		FullscreenFade.FadeFromBlack();
		
		// Audio is silenced here and faded back in over one second near the end, after the scene
		// switch.
		AudioListener.volume = 0;

		AudioManager.vStopCurrentLoopingMusicCue();
		AudioManager.vKillUISounds();
        
        UnPauseGame();
		
		MainMenuScreen.SetStartButtonEnabledFlag( true );
		
		LeVamp.vFlurrySession( "Quit" );

		LeVamp.vOnPreDisable();

		SessionData.vSetGameReady( false );
		
		SceneManager.LoadScene("Frontend");

		SceneManager.DisableScene( "Gameplay" );
		CameraManager.Instance().SetActiveCamera( "Menu Camera" );
		BLSEnvironmentManager.poGetInstance().vReset();
		BLSEnvironmentManager.poGetInstance().gameObject.SetActive(true);
		
		AudioManager.vResetPowerUpCount();
		
		AudioManager.vFadeAudioListener( AudioManager.MusicFadeType.In, 1.0f );
		
		CharmCurseManager.vResetLevel();
	}

	void ToggleSoundEnabled( )
	{
		// Reads the live state rather than the cached field, so the toggle flips the value the
		// audio manager actually holds.
		m_bSoundEnabled = AudioManager.getSoundEnabledState();
		m_bSoundEnabled = !m_bSoundEnabled;
		AudioManager.vSetSoundEnabled( m_bSoundEnabled );
		m_SoundCheckbox.isChecked = !m_bSoundEnabled;
	}
	
	void ToggleMusicEnabled( )
	{
		m_bMusicEnabled = AudioManager.getMusicEnabledState();
		m_bMusicEnabled = !m_bMusicEnabled;
		AudioManager.vSetMusicEnabled( m_bMusicEnabled );
		m_MusicCheckbox.isChecked = !m_bMusicEnabled;

	}

	private void DisableAllColliders()
	{
		SetAllCollidersEnabled(false);
	}
	
	private void EnabledAllColliders()
	{
		SetAllCollidersEnabled(true);
	}
	
	private void SetAllCollidersEnabled( bool enabled )
	{
		// Collects the colliders on this object and on its active children.
		Collider[] colliders = GetComponentsInChildren<Collider>();
		
		for (int i = 0; i < colliders.Length; i++) 
		{
			colliders[i].enabled = enabled;
		}
	}
	#endregion
}
