using System.Collections;
using UnityEngine;

/// <summary>
/// The Frontend's main menu, on the object named "MainMenuScreen". Its start button begins a run;
/// the start button's state and the crypt menu's opening are kept in statics, so they can be set
/// before the Frontend is loaded again and take effect when the screen shows.
/// </summary>
public class MainMenuScreen : MonoBehaviour
{
	private const string c_szGameplayScene = "Gameplay";
	private const string c_szLeCryptMenuScene = "LeCryptMenuScreen";

	public UIButton m_StartButton;
	public UIButton m_showSubMenusButton;
	// The menu camera's clip from the menu view to the gameplay view.
	public string m_BeginGameplayClip = "BeginGameplay";

	private static MainMenuScreen s_poInstance = null;
	private static bool s_bStartButtonEnabled = true;
	private static bool s_bAutoOpenLeCryptMenu = false;

	public static MainMenuScreen Instance
	{
		get { return s_poInstance; }
	}

	void Awake()
	{
		s_poInstance = this;
	}

	void OnEnable()
	{
		AudioManager.vPlayLoopingMusicCue(AudioManager.LoopingMusicCue.FrontEnd);
		SetStartButtonEnabled(s_bStartButtonEnabled);

		if (s_bAutoOpenLeCryptMenu)
		{
			s_bAutoOpenLeCryptMenu = false;
			LeCryptButtonPressed();
		}
	}

	/// <summary>
	/// The crypt menu opens the next time this screen shows.
	/// </summary>
	public static void AutoOpenLeCryptMenu()
	{
		s_bAutoOpenLeCryptMenu = true;
	}

	public static void SetStartButtonEnabledFlag(bool bEnabled)
	{
		s_bStartButtonEnabled = bEnabled;
		if (s_poInstance)
		{
			s_poInstance.SetStartButtonEnabled(bEnabled);
		}
	}

	public void SetStartButtonEnabled(bool bEnabled)
	{
		s_bStartButtonEnabled = bEnabled;
		if (m_StartButton)
		{
			if (m_StartButton.collider)
			{
				m_StartButton.collider.enabled = bEnabled;
			}
			m_StartButton.UpdateColor(bEnabled, true);
		}
	}

	// Start button
	void StartButtonPressed()
	{
		if (!s_bStartButtonEnabled)
		{
			return;
		}
		// Stays off until the run ends and the way back to the menu enables it again.
		SetStartButtonEnabled(false);
		StartCoroutine(vBeginRun());
	}

	/// <summary>
	/// Enables the Gameplay scene, plays the menu camera's move to the gameplay view, then gives the
	/// camera's two triggers in order: the Frontend goes away, then the gameplay camera takes over
	/// and the intro is complete.
	/// </summary>
	private IEnumerator vBeginRun()
	{
		if (SceneManager.isSceneLoaded(c_szGameplayScene))
		{
			// While it loads behind the menu it is active until its RootManager disables it; enabling it before that
			// would cut short what its objects load as they start.
			GameObject poRoot = GameObject.Find("/Root_" + c_szGameplayScene);
			while (poRoot && poRoot.activeInHierarchy && poRoot.GetComponent<RootManager>().m_DisableOnAwake)
			{
				yield return null;
			}
			SceneManager.EnableScene(c_szGameplayScene);
		}
		else
		{
			SceneManager.LoadScene(c_szGameplayScene);
			while (!SceneManager.isSceneLoaded(c_szGameplayScene))
			{
				yield return null;
			}
		}
		AudioManager.vPlayLoopingMusicCue(AudioManager.LoopingMusicCue.Gameplay);

		Camera poCamera = CameraManager.Instance().GetActiveCamera();
		Animation poAnimation = poCamera ? poCamera.animation : null;
		if (poAnimation && poAnimation[m_BeginGameplayClip])
		{
			poAnimation.Play(m_BeginGameplayClip);
			while (poAnimation.IsPlaying(m_BeginGameplayClip))
			{
				yield return null;
			}
		}

		MainCameraAnimationEvents poEvents = poCamera ? poCamera.GetComponent<MainCameraAnimationEvents>() : null;
		if (poEvents)
		{
			// The first trigger disables the Frontend and so this object; the second still runs in
			// this same step.
			poEvents.AnimTrigger_BeginGameplay();
			poEvents.AnimTrigger_ExitToGameplay();
		}
	}

	// Crypt menu
	void LeCryptButtonPressed()
	{
		// No run can start while the crypt is open; the crypt enables the button when it closes.
		SetStartButtonEnabled(false);
		SceneManager.LoadScene(c_szLeCryptMenuScene);
	}
}
