using UnityEngine;

/// <summary>
/// The state of the current run, kept in statics so every object can read it without a
/// reference. It lives in the Gameplay scene: enabling that scene (a run from the menu, a restart
/// from the pause menu or the after-action report) resets the run in OnEnable. Game ready is set
/// and cleared by its callers and outlives a restart.
/// </summary>
public class SessionData : MonoBehaviour
{
	public bool m_MoveTreadmill = true;

	// The base difficulty rises from 0 to 1 over this much game-world time.
	public float m_SecondsToMaxDifficulty = 300.0f;
	// Each curse enabled for the run adds this to the difficulty (curses pay in score multiplier).
	public float m_DifficultyPerCurse = 0.1f;

	public float m_MultiplierStep = 1.0f;
	public float m_MaxMultiplier = 5.0f;

	public Color m_ScoreTextColor = new Color(1.0f, 0.85f, 0.2f, 1.0f);
	public float m_ScoreTextDuration = 1.0f;

	private static SessionData s_poSingleton = null;

	private static bool s_bGameReady = false;
	private static bool s_bPauseMenuActive = false;
	private static float s_fGameplayTime = 0.0f;
	private static float s_fGameWorldTime = 0.0f;
	private static float s_fBaseDifficulty = 0.0f;
	private static float s_fDifficulty = 0.0f;
	private static float s_fRealDeltaTime = 0.0f;
	private static float s_fLastRealTime = 0.0f;
	private static float s_fMultiplier = 1.0f;
	private static int s_nStartCoins = 0;
	private static Stat s_StatScore = null;

	// Floating score text follows a transform, so it is placed at the position each entity gives.
	private Transform m_ScoreTextAnchor;

	public static SessionData poGetInstance()
	{
		return s_poSingleton;
	}

	void Awake()
	{
		if (s_poSingleton)
		{
			Destroy(this);
			return;
		}
		s_poSingleton = this;

		GameObject poAnchor = new GameObject("ScoreTextAnchor");
		m_ScoreTextAnchor = poAnchor.transform;
		m_ScoreTextAnchor.parent = transform;
	}

	void OnEnable()
	{
		// A run starts: clocks, difficulty, multiplier and the session stats begin again.
		s_fGameplayTime = 0.0f;
		s_fGameWorldTime = 0.0f;
		s_fBaseDifficulty = 0.0f;
		s_fDifficulty = 0.0f;
		s_fMultiplier = 1.0f;
		s_fRealDeltaTime = 0.0f;
		s_fLastRealTime = Time.realtimeSinceStartup;
		s_nStartCoins = PersistentData.nCoins;

		StatManager.vResetLevel();
		MissionManager.vResetSessionMissions();
	}

	void Update()
	{
		float fNow = Time.realtimeSinceStartup;
		s_fRealDeltaTime = fNow - s_fLastRealTime;
		s_fLastRealTime = fNow;

		if (!s_bGameReady)
		{
			return;
		}

		// Game-world time follows the time scale; gameplay time is real time spent playing.
		s_fGameWorldTime += Time.deltaTime;
		if (!s_bPauseMenuActive && !TutorialManager.bTutorialPaused())
		{
			s_fGameplayTime += s_fRealDeltaTime;
		}

		s_fBaseDifficulty = (m_SecondsToMaxDifficulty > 0.0f) ? Mathf.Clamp(s_fGameWorldTime / m_SecondsToMaxDifficulty, 0.0f, 1.0f) : 1.0f;
		s_fDifficulty = Mathf.Clamp(s_fBaseDifficulty + nGetEnabledCurses() * m_DifficultyPerCurse, 0.0f, 1.0f);
	}

	private static int nGetEnabledCurses()
	{
		CharmCurseManager poManager = CharmCurseManager.poGetInstance();
		if (!poManager)
		{
			return 0;
		}
		int nCurses = 0;
		foreach (CharmCurseManager.CharmCurseData poData in poManager.m_CharmCurseData)
		{
			if (poData.m_bEnabled && !poData.m_Charm)
			{
				++nCurses;
			}
		}
		return nCurses;
	}

	private static float fGetScoreBonus()
	{
		return CharmCurseManager.poGetInstance() ? CharmCurseManager.rGetScoreBonus() : 0.0f;
	}

	// Game ready
	public static bool bGameReady()
	{
		return s_bGameReady;
	}

	public static void vSetGameReady(bool bReady)
	{
		s_bGameReady = bReady;
	}

	// Pause menu: the game stands still and the sound is paused while it is open.
	public static bool bGetPauseMenuActive()
	{
		return s_bPauseMenuActive;
	}

	public static void vSetPauseMenuActive(bool bActive)
	{
		s_bPauseMenuActive = bActive;
		Time.timeScale = bActive ? 0.0f : 1.0f;
		AudioListener.pause = bActive;
	}

	// Clocks
	public static float fGetGameplayTime()
	{
		return s_fGameplayTime;
	}

	public static float fGetTotalGameWorldTime()
	{
		return s_fGameWorldTime;
	}

	public static float fGetRealDeltaTime()
	{
		return s_fRealDeltaTime;
	}

	// The coins taken since the run started (the AAR's coin count)
	public static int nGetRunCoins()
	{
		return PersistentData.nCoins - s_nStartCoins;
	}

	// Difficulty, 0 (easy) to 1 (hard)
	public static float fGetBaseDifficulty()
	{
		return s_fBaseDifficulty;
	}

	public static float fGetDifficulty()
	{
		return s_fDifficulty;
	}

	// Score
	/// <summary>
	/// Adds the entity's points times the multiplier to the run's score (the Score stat) and shows
	/// them floating at the given position.
	/// </summary>
	public static void vEntitySetScore(float fPoints, Vector3 vecPosition)
	{
		float fScore = fPoints * s_fMultiplier;
		StatManager.vAdjustStat(ref s_StatScore, EStat.Score, fScore);

		if (s_poSingleton)
		{
			s_poSingleton.m_ScoreTextAnchor.position = vecPosition;
			FloatingHUDTextManager.vAddText(s_poSingleton.m_ScoreTextAnchor, Mathf.RoundToInt(fScore), s_poSingleton.m_ScoreTextColor, s_poSingleton.m_ScoreTextDuration);
		}
	}

	public static void vIncreaseMultiplier()
	{
		if (!s_poSingleton)
		{
			return;
		}
		float fMax = s_poSingleton.m_MaxMultiplier + fGetScoreBonus();
		if (s_fMultiplier >= fMax)
		{
			return;
		}
		s_fMultiplier = Mathf.Min(s_fMultiplier + s_poSingleton.m_MultiplierStep, fMax);
		if (s_fMultiplier >= fMax)
		{
			AudioManager.vPlayMaxMultiplierSound();
		}
		else
		{
			AudioManager.vPlayMultiplierIncreaseSound(s_fMultiplier);
		}
	}

	/// <summary>
	/// Brings the multiplier within the run's range once the charms and curses are chosen: the
	/// curses' score bonus raises both its floor (1) and its ceiling.
	/// </summary>
	public static void vClampMultiplier()
	{
		if (!s_poSingleton)
		{
			return;
		}
		float fBonus = fGetScoreBonus();
		s_fMultiplier = Mathf.Clamp(s_fMultiplier, 1.0f + fBonus, s_poSingleton.m_MaxMultiplier + fBonus);
	}
}
