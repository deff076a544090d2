using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The power-ups active in the current run, each for its time (the value of its upgrade's bought level, else
/// m_PowerUpTimes, else m_DefaultTime) counted in game time, so a pause stops it. Adding one that is already active
/// starts its time again. Starting and ending one runs the power-up timer sound (and the Jitterbean's own sound event)
/// and shows the HUD's power-up background while any is active. The run's power-ups are dropped when the Gameplay scene
/// is disabled or enabled again.
/// </summary>
public class PowerUpManager : MonoBehaviour
{
	[System.Serializable]
	public class PowerUpTime
	{
		public EPowerUp m_PowerUp;
		public float m_Time;
	}

	public PowerUpTime[] m_PowerUpTimes = new PowerUpTime[0];
	public float m_DefaultTime = 10.0f;

	private static PowerUpManager s_poSingleton = null;

	private Dictionary<EPowerUp, float> m_dictTimeRemaining = new Dictionary<EPowerUp, float>();

	public static void vAddPowerUp(EPowerUp ePowerUp)
	{
		if (!s_poSingleton)
		{
			return;
		}

		bool bWasActive = bPowerUpActive(ePowerUp);
		s_poSingleton.m_dictTimeRemaining[ePowerUp] = s_poSingleton.fGetTime(ePowerUp);
		if (!bWasActive)
		{
			vOnPowerUpStart(ePowerUp);
		}
	}

	public static bool bPowerUpActive(EPowerUp ePowerUp)
	{
		return s_poSingleton && s_poSingleton.m_dictTimeRemaining.ContainsKey(ePowerUp);
	}

	public static bool bAnyPowerUpActive()
	{
		return s_poSingleton && s_poSingleton.m_dictTimeRemaining.Count > 0;
	}

	private void Awake()
	{
		if (s_poSingleton)
		{
			Destroy(this);
			return;
		}
		s_poSingleton = this;
	}

	private void OnEnable()
	{
		m_dictTimeRemaining.Clear();
	}

	private void OnDisable()
	{
		m_dictTimeRemaining.Clear();
	}

	private void Update()
	{
		float fDeltaTime = Time.deltaTime;
		if (fDeltaTime <= 0.0f || m_dictTimeRemaining.Count == 0)
		{
			return;
		}

		List<EPowerUp> aePowerUps = new List<EPowerUp>(m_dictTimeRemaining.Keys);
		foreach (EPowerUp ePowerUp in aePowerUps)
		{
			float fRemaining = m_dictTimeRemaining[ePowerUp] - fDeltaTime;
			if (fRemaining > 0.0f)
			{
				m_dictTimeRemaining[ePowerUp] = fRemaining;
				continue;
			}
			m_dictTimeRemaining.Remove(ePowerUp);
			vOnPowerUpEnd(ePowerUp);
		}
	}

	private float fGetTime(EPowerUp ePowerUp)
	{
		// A bought level of its upgrade ("Upgrade" + its name) gives its time.
		if (UpgradeManager.poGetInstance())
		{
			float fUpgradeTime = UpgradeManager.fGetUpgradeValue(UpgradeManager.poGetUpgrade("Upgrade" + ePowerUp));
			if (fUpgradeTime > 0.0f)
			{
				return fUpgradeTime;
			}
		}
		foreach (PowerUpTime poPowerUpTime in m_PowerUpTimes)
		{
			if (poPowerUpTime.m_PowerUp == ePowerUp)
			{
				return poPowerUpTime.m_Time;
			}
		}
		return m_DefaultTime;
	}

	private static void vOnPowerUpStart(EPowerUp ePowerUp)
	{
		AudioManager.vSetPowerUpEnable(true);
		if (ePowerUp == EPowerUp.Jitterbean)
		{
			AudioManager.vStartJitterbeanAudioEvent();
		}
		if (PowerUpsHUDManager.poGetInstance())
		{
			PowerUpsHUDManager.poGetInstance().ShowBackground(true);
		}
	}

	private static void vOnPowerUpEnd(EPowerUp ePowerUp)
	{
		AudioManager.vSetPowerUpEnable(false);
		if (ePowerUp == EPowerUp.Jitterbean)
		{
			AudioManager.vFinishJitterbeanAudioEvent();
		}
		if (!bAnyPowerUpActive() && PowerUpsHUDManager.poGetInstance())
		{
			PowerUpsHUDManager.poGetInstance().ShowBackground(false);
		}
	}
}
