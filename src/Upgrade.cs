using UnityEngine;

/// <summary>
/// One upgrade of UpgradeManager's list, named by m_Lookup (also its name's localisation key).
/// The levels acquired live in PersistentData.m_UpgradeLevelsAcquired at m_PersistentIndex, which
/// UpgradeManager.Awake assigns.
/// </summary>
[System.Serializable]
public class Upgrade
{
	[System.Serializable]
	public class Level
	{
		public int m_Cost;
		public float m_Value;
		// Localisation key of the text the store shows for this level; empty shows nothing.
		public string m_TextLookup = string.Empty;
		// The level is locked until the upgrade named here has reached m_RequiredLevel.
		public string m_RequiredUpgrade = string.Empty;
		public int m_RequiredLevel;
	}

	public string m_Lookup = string.Empty;
	public Level[] m_Levels = new Level[0];
	public UISprite m_Icon;
	public bool m_IsPowerup;
	public bool m_IsIAP;

	private int m_PersistentIndex = -1;

	public void vSetPersistentIndex(int nIndex)
	{
		m_PersistentIndex = nIndex;
	}

	/// <summary>
	/// Number of levels acquired, 0 to m_Levels.Length.
	/// </summary>
	public int nGetLevel()
	{
		if (PersistentData.m_UpgradeLevelsAcquired == null || m_PersistentIndex < 0 || m_PersistentIndex >= PersistentData.m_UpgradeLevelsAcquired.Length)
		{
			return 0;
		}
		return Mathf.Clamp(PersistentData.m_UpgradeLevelsAcquired[m_PersistentIndex], 0, m_Levels.Length);
	}

	public void vSetLevel(int nLevel)
	{
		if (PersistentData.m_UpgradeLevelsAcquired == null || m_PersistentIndex < 0 || m_PersistentIndex >= PersistentData.m_UpgradeLevelsAcquired.Length)
		{
			return;
		}
		PersistentData.m_UpgradeLevelsAcquired[m_PersistentIndex] = Mathf.Clamp(nLevel, 0, m_Levels.Length);
	}

	/// <summary>
	/// The level the next purchase buys, or null once every level is acquired.
	/// </summary>
	public Level poGetNextLevel()
	{
		int nLevel = nGetLevel();
		return (nLevel < m_Levels.Length) ? m_Levels[nLevel] : null;
	}
}
