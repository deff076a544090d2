using UnityEngine;

/// <summary>
/// Runs one tutorial at a time. An object starts its tutorial (vInitTutorial, called every idle
/// frame) and the player's action ends it (bExitTutorial); a run object's tutorial, whether or not
/// it holds the game, starts only while its object is in view, and one that holds the game lets
/// the touches through while the game stands still. A
/// tutorial that is done is kept in PersistentData.m_TutorialComplete and never shown again. With
/// tutorials disabled every tutorial counts as done. A tutorial with no entry in m_Tutorials has
/// nothing to show and is done at once.
/// </summary>
public class TutorialManager : MonoBehaviour
{
	[System.Serializable]
	public class Tutorial
	{
		public ETutorialObject m_Object;
		// Shown as a child of the object while the tutorial runs (a copy is made); may be null.
		public GameObject m_Prompt;
		// Holds the game still (time scale 0) until the tutorial ends.
		public bool m_PauseGame;
		// Ended by any tap, for tutorials that no action of the object ends.
		public bool m_EndOnTap;
	}

	public Tutorial[] m_Tutorials = new Tutorial[0];

	// A run object's tutorial starts only while its object is in view, between the left edge of the screen (0) and
	// this far across it (1 right), where the player sees it and can act on it.
	private const float c_fStartScreenX = 0.75f;

	private static TutorialManager s_poSingleton = null;

	private static Tutorial s_poRunning = null;
	private static ETutorialObject s_eRunning;
	private static GameObject s_poRunningObject = null;
	private static GameObject s_poPrompt = null;
	private static int s_nStartFrame;

	void Awake()
	{
		if (s_poSingleton)
		{
			Destroy(this);
			return;
		}
		s_poSingleton = this;
	}

	void Update()
	{
		if (s_poRunning == null)
		{
			return;
		}
		// An object recycled or switched off mid-tutorial takes its tutorial with it, unfinished.
		if (!s_poRunningObject || !s_poRunningObject.activeInHierarchy)
		{
			vEnd(false);
			return;
		}
		if (s_poRunning.m_EndOnTap && Time.frameCount > s_nStartFrame && Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began)
		{
			vEnd(true);
		}
	}

	public static void vInitPersistentData()
	{
		for (int i = PersistentData.m_TutorialComplete.Length - 1; i >= 0; --i)
		{
			PersistentData.m_TutorialComplete[i] = false;
		}
		PersistentData.bTutorialsAreEnabled = true;
	}

	public static bool bTutorialComplete(ETutorialObject eTutorial)
	{
		return !PersistentData.bTutorialsAreEnabled || PersistentData.m_TutorialComplete[(int)eTutorial];
	}

	public static bool bTutorialPaused()
	{
		return s_poRunning != null && s_poRunning.m_PauseGame;
	}

	/// <summary>
	/// Starts the object's tutorial when it is due. Repeated calls, and calls while any tutorial
	/// runs, do nothing.
	/// </summary>
	public static void vInitTutorial(Transform poObject, ETutorialObject eTutorial)
	{
		if (!poObject || bTutorialComplete(eTutorial))
		{
			return;
		}
		if (s_poRunning != null)
		{
			if (s_poRunningObject && s_poRunningObject.activeInHierarchy)
			{
				return;
			}
			vEnd(false);
		}

		Tutorial poTutorial = poGetTutorial(eTutorial);
		if (poTutorial == null)
		{
			vSetComplete(eTutorial);
			return;
		}
		// Out of view it starts nothing; the after-run Store tutorial is no run object.
		float fScreenX = Camera.main ? Camera.main.WorldToViewportPoint(poObject.position).x : 0.0f;
		if (eTutorial != ETutorialObject.Store && (fScreenX < 0.0f || fScreenX > c_fStartScreenX))
		{
			return;
		}

		s_poRunning = poTutorial;
		s_eRunning = eTutorial;
		s_poRunningObject = poObject.gameObject;
		s_nStartFrame = Time.frameCount;
		if (poTutorial.m_Prompt)
		{
			s_poPrompt = NGUITools.AddChild(s_poRunningObject, poTutorial.m_Prompt);
			s_poPrompt.SetActive(true);
		}
		if (poTutorial.m_PauseGame)
		{
			Time.timeScale = 0.0f;
			vSetTouchWhilePaused(true);
		}
	}

	/// <summary>
	/// Whether the object may act. True when no tutorial runs; when its own tutorial runs, the
	/// action completes it and is let through; while another object's tutorial runs, false.
	/// </summary>
	public static bool bExitTutorial(GameObject poObject, ETutorialObject eTutorial)
	{
		if (s_poRunning == null)
		{
			return true;
		}
		if (!s_poRunningObject || !s_poRunningObject.activeInHierarchy)
		{
			vEnd(false);
			return true;
		}
		if (s_eRunning != eTutorial || s_poRunningObject != poObject)
		{
			return false;
		}
		vEnd(true);
		return true;
	}

	private static Tutorial poGetTutorial(ETutorialObject eTutorial)
	{
		if (!s_poSingleton)
		{
			return null;
		}
		foreach (Tutorial poTutorial in s_poSingleton.m_Tutorials)
		{
			if (poTutorial.m_Object == eTutorial)
			{
				return poTutorial;
			}
		}
		return null;
	}

	private static void vSetComplete(ETutorialObject eTutorial)
	{
		PersistentData.m_TutorialComplete[(int)eTutorial] = true;
		PersistentData.vSave();
	}

	// The touches that end a tutorial reach its object while the game stands still.
	private static void vSetTouchWhilePaused(bool bRun)
	{
		foreach (TouchRaycast poTouch in FindObjectsOfType(typeof(TouchRaycast)))
		{
			poTouch.bRunWhilePaused = bRun;
		}
	}

	private static void vEnd(bool bComplete)
	{
		if (s_poRunning == null)
		{
			return;
		}
		if (bComplete)
		{
			vSetComplete(s_eRunning);
		}
		if (s_poPrompt)
		{
			Destroy(s_poPrompt);
		}
		if (s_poRunning.m_PauseGame)
		{
			Time.timeScale = 1.0f;
			vSetTouchWhilePaused(false);
		}
		s_poRunning = null;
		s_poRunningObject = null;
		s_poPrompt = null;
	}
}
