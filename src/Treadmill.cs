/*
 * Keeps the world scrolling under the player and turns each frame's horizontal travel into
 * distance for stats, missions and an achievement. Once the session is ready, Update takes the
 * movement from one of three sources. With a runner, it is the negative of the runner's offset
 * from its start position. With no runner, it is velocity times delta time. When the treadmill is
 * not moving, it comes from the gameplay anchor. The stat, mission and achievement references are
 * static caches that are filled by reference the first time they are used.
 */
using UnityEngine;

public class Treadmill : MonoBehaviour 
{
	/// <summary>
	/// Awake overwrites this, so the most recently awakened instance is the one returned.
	/// </summary>
	private static Treadmill s_poSingleton = null;
	
	public static Treadmill poGetInstance()
	{
		return s_poSingleton;
	}
	
	
	//----------
	public GameObject		m_Runner;
	public GameObject		m_GameplayAnchor;

	//----------
	private Transform		m_Transform;
	private Transform		m_RunnerTransform;
	private Transform		m_GameplayAnchorTransform;
	
	private Vector3			m_vecLastMovement = new Vector3(0.0f, 0.0f, 0.0f);
	private Vector3			m_vecStartRunnerPosition;
	
	private Vector3			m_vecVelocity = new Vector3(0.0f, 0.0f, 0.0f);
	private Vector3			m_vecLastGameplayAnchorPos = new Vector3(0.0f, 0.0f, 0.0f);

	
	public static Transform	poGetTransform()
	{
		return (s_poSingleton) ? s_poSingleton.m_Transform : null;
	}


	//-------
	public float fGetTotalDistance()
	{
		// This is zero until the stat cache has been filled by the first Update that records
		// distance.
		return	(m_StatMostDistanceTravelled != null) ? m_StatMostDistanceTravelled.fGetSessionValue() : 0.0f;
	}
	
	//-------
	public Vector3 vecGetLastMovement()
	{
		return m_vecLastMovement;
	}

	//-------
	public void vSetVelocity(Vector3 vecVelocity)
	{
		m_vecVelocity = vecVelocity;
	}

	//-------
	public Vector3 vecGetVelocity()
	{
		return m_vecVelocity;
	}


	//-------
	void Awake()
	{
		s_poSingleton = this;
		m_Transform = this.transform;
		
		if (m_Runner)
		{
			m_RunnerTransform = m_Runner.transform;
			m_vecStartRunnerPosition = m_RunnerTransform.position;
		}
		
		m_GameplayAnchorTransform = (m_GameplayAnchor) ? m_GameplayAnchor.transform : null;
	}
	
	//-------
	void OnEnable()
	{
		// Enabling again clears the movement, the anchor baseline and the mission tracking state.
		vReset();
	}
	
	//-------
	void vReset()
	{
		m_vecLastMovement.Set(0.0f, 0.0f, 0.0f);
		m_vecVelocity.Set(0.0f, 0.0f, 0.0f);
		
		if (m_GameplayAnchorTransform)
		{
			m_vecLastGameplayAnchorPos = m_GameplayAnchorTransform.position;
		}
		else
		{
			m_vecLastGameplayAnchorPos.Set(0.0f, 0.0f, 0.0f);
		}

		vResetDistanceAllCoins();
		m_LastFrameHealth = 0.0f;
		m_TrackingMissionMinToMaxHealth = false;
	}


	//-------
	//MOVEMENT
	void Update () 
	{
		if (!SessionData.bGameReady())
		{
			return;			
		}
		
		Vector3 vecMovement = new Vector3(0.0f, 0.0f, 0.0f);
		if (m_RunnerTransform)
		{
			Vector3 vecRunnerCurrentPosition = m_RunnerTransform.position;
			// If the runner has not left its start position, the frame returns early and records
			// no distance.
			if (vecRunnerCurrentPosition == m_vecStartRunnerPosition)
			{
				return;
			}
			Vector3 vecRunnerMovement = vecRunnerCurrentPosition - m_vecStartRunnerPosition;
			vecMovement = -vecRunnerMovement;
		}
		else
		{
			vecMovement += m_vecVelocity * Time.deltaTime;
		}
		
		// Only horizontal travel counts; vertical motion is dropped.
		vecMovement.y = 0.0f;
		
		if (SessionData.poGetInstance().m_MoveTreadmill)
		{
			for (int nChildren = m_Transform.childCount, nChild = 0; nChild < nChildren; nChild++)
			{
				m_Transform.GetChild(nChild).position += vecMovement;
			}
		}
		else
		{
			// Here last minus current is the negative of the anchor's displacement, matching the
			// runner case. For example, an anchor moving from z=10 to z=12 gives z=-2, and so a
			// distance of 2.
			vecMovement = m_vecLastGameplayAnchorPos - m_GameplayAnchorTransform.position;
			vecMovement.y = 0.0f;
			m_vecLastGameplayAnchorPos = m_GameplayAnchorTransform.position;
		}

		float deltaDistance = vecMovement.magnitude;

		StatManager.vAdjustStat(ref m_StatMostDistanceTravelled, EStat.DistanceTravelled, deltaDistance);

		m_vecLastMovement = vecMovement;

		if (PowerUpManager.bAnyPowerUpActive())
		{
			MissionManager.vAdjustProgress(ref m_MissionPowerupNDistance, "MissionPowerupNDistance", deltaDistance);
		}

		if (LeVamp.poGetHealth().fGetHealth() == 1.0f)
		{
			MissionManager.vAdjustProgress(ref m_Mission1HPNDistance, "Mission1HPNDistance", deltaDistance);
		}

		if (LeVamp.bInBatVariant())
		{
			MissionManager.vAdjustProgress(ref m_MissionFlyNDistance, "MissionFlyNDistance", deltaDistance);
		}

		if (m_MissionMinToMaxHealth == null)
		{
			m_MissionMinToMaxHealth = MissionManager.poGetMission("MissionMinToMaxHealth");
		}

		// Tracking only runs while the mission is active and incomplete, and after the session
		// distance passes the mission goal.
		if (m_MissionMinToMaxHealth != null && m_MissionMinToMaxHealth.bActive() && !m_MissionMinToMaxHealth.bComplete() && fGetTotalDistance() > m_MissionMinToMaxHealth.m_Goal)
		{
			float fCurrentHealth = LeVamp.poGetHealth().fGetHealth();

			// Reaching full health arms the tracking. While armed, any drop in health disarms it.
			// Climbing back so that the health percent is exactly 1 then completes the mission.
			if (fCurrentHealth == 1.0f)
			{
				if (!m_TrackingMissionMinToMaxHealth)
				{
					m_TrackingMissionMinToMaxHealth = true;
				}
			}
			else if (m_TrackingMissionMinToMaxHealth)
			{
				if (fCurrentHealth < m_LastFrameHealth)
				{
					m_TrackingMissionMinToMaxHealth = false;
				}
				else if (LeVamp.poGetHealth().fGetHealthPercent() == 1.0f)
				{
					m_MissionMinToMaxHealth.vSetComplete();
				}
			}

			// This is stored for the next frame's comparison, and only while the condition above
			// holds.
			m_LastFrameHealth = fCurrentHealth;
		}

		//Let's be Franc
		if (m_DistanceAllCoins > 0.0f)
		{
			// The counter starts at the achievement goal and counts down. Once it reaches zero or
			// less, the achievement is re-earned on every frame while it is incomplete or under
			// 100 progress.
			m_DistanceAllCoins -= deltaDistance;
		}
		else
		{
			float fCompleteProgress = 100.0f;

			SocialManager.vGetAchievementDefinition(ref m_AchievementLetsBeFranc, EAchievement.LetsBeFranc);
			if (m_AchievementLetsBeFranc.bCompleted() == false || m_AchievementLetsBeFranc.fGetProgress() < fCompleteProgress)
			{
				SocialManager.vEarnAchievement(ref m_AchievementLetsBeFranc, EAchievement.LetsBeFranc);
			}
		}

	}

	//let's be Franc
	static float m_LastFrameHealth = 0.0f;

	/// <summary>
	/// These are static, so all instances share them.
	/// </summary>
	static AchievementDefinition	m_AchievementLetsBeFranc = null;

	static Mission					m_MissionPowerupNDistance = null;
	static Mission					m_Mission1HPNDistance = null;
	static Mission					m_MissionMinToMaxHealth = null;
	static Mission					m_MissionFlyNDistance = null;

	static Stat						m_StatMostDistanceTravelled = null;

	float							m_DistanceAllCoins = 0.0f;
	bool							m_TrackingMissionMinToMaxHealth = false;

	public void vResetDistanceAllCoins()
	{
		// Reading the goal also fills the achievement cache through the ref argument.
		m_DistanceAllCoins = (float)SocialManager.fGetAchievementGoal(ref m_AchievementLetsBeFranc, EAchievement.LetsBeFranc);
	}

}
