using UnityEngine;

/// <summary>
/// Singleton holding the list of upgrades (filled in the inspector). An upgrade's slot in
/// PersistentData.m_UpgradeLevelsAcquired is its position in m_Upgrades.
/// </summary>
public class UpgradeManager : MonoBehaviour
{
	public Upgrade[] m_Upgrades = new Upgrade[0];

	private static UpgradeManager s_poSingleton = null;

	public static UpgradeManager poGetInstance()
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
		for (int i = m_Upgrades.Length - 1; i >= 0; --i)
		{
			m_Upgrades[i].vSetPersistentIndex(i);
		}
		// Used only through static calls.
		enabled = false;
	}

	/// <summary>
	/// No upgrade acquired. An existing array is kept when it is large enough, so a loaded save
	/// written with fewer upgrades still fits.
	/// </summary>
	public static void vInitPersistentData()
	{
		int nUpgrades = nGetUpgrades();
		if (PersistentData.m_UpgradeLevelsAcquired == null || PersistentData.m_UpgradeLevelsAcquired.Length < nUpgrades)
		{
			PersistentData.m_UpgradeLevelsAcquired = new int[nUpgrades];
		}
		for (int i = PersistentData.m_UpgradeLevelsAcquired.Length - 1; i >= 0; --i)
		{
			PersistentData.m_UpgradeLevelsAcquired[i] = 0;
		}
	}

	public static int nGetUpgrades()
	{
		return s_poSingleton ? s_poSingleton.m_Upgrades.Length : 0;
	}

	public static Upgrade poGetUpgrade(int nUpgrade)
	{
		if (nUpgrade < 0 || nUpgrade >= nGetUpgrades())
		{
			return null;
		}
		return s_poSingleton.m_Upgrades[nUpgrade];
	}

	public static Upgrade poGetUpgrade(string szLookup)
	{
		for (int i = nGetUpgrades() - 1; i >= 0; --i)
		{
			if (s_poSingleton.m_Upgrades[i].m_Lookup == szLookup)
			{
				return s_poSingleton.m_Upgrades[i];
			}
		}
		Debug.LogError("UpgradeManager::poGetUpgrade('" + szLookup + "'): not found");
		return null;
	}

	/// <summary>
	/// Cost of the next level; 0 once every level is acquired.
	/// </summary>
	public static int nGetUpgradeCost(Upgrade poUpgrade)
	{
		if (poUpgrade == null)
		{
			return 0;
		}
		Upgrade.Level poNext = poUpgrade.poGetNextLevel();
		return (poNext != null) ? poNext.m_Cost : 0;
	}

	/// <summary>
	/// True while the next level waits for another upgrade to reach a level. A maxed upgrade is not
	/// locked.
	/// </summary>
	public static bool bUpgradeLocked(Upgrade poUpgrade)
	{
		if (poUpgrade == null)
		{
			return false;
		}
		Upgrade.Level poNext = poUpgrade.poGetNextLevel();
		if (poNext == null || string.IsNullOrEmpty(poNext.m_RequiredUpgrade))
		{
			return false;
		}
		Upgrade poRequired = poGetUpgrade(poNext.m_RequiredUpgrade);
		return poRequired == null || poRequired.nGetLevel() < poNext.m_RequiredLevel;
	}

	/// <summary>
	/// Gains the next level; the caller pays for it and saves.
	/// </summary>
	public static void vAcquireUpgrade(Upgrade poUpgrade)
	{
		if (poUpgrade == null || poUpgrade.poGetNextLevel() == null)
		{
			return;
		}
		poUpgrade.vSetLevel(poUpgrade.nGetLevel() + 1);
	}

	/// <summary>
	/// Value of the highest level acquired; 0 while none is.
	/// </summary>
	public static float fGetUpgradeValue(Upgrade poUpgrade)
	{
		if (poUpgrade == null)
		{
			return 0.0f;
		}
		int nLevel = poUpgrade.nGetLevel();
		return (nLevel > 0) ? poUpgrade.m_Levels[nLevel - 1].m_Value : 0.0f;
	}

	public static string szGetUpgradeNameText(Upgrade poUpgrade)
	{
		return (poUpgrade != null) ? szLocalize(poUpgrade.m_Lookup) : string.Empty;
	}

	/// <summary>
	/// Text of the next level, or of the last one once every level is acquired.
	/// </summary>
	public static string szGetNextUpgradeLevelText(Upgrade poUpgrade)
	{
		if (poUpgrade == null || poUpgrade.m_Levels.Length == 0)
		{
			return string.Empty;
		}
		Upgrade.Level poLevel = poUpgrade.poGetNextLevel();
		if (poLevel == null)
		{
			poLevel = poUpgrade.m_Levels[poUpgrade.m_Levels.Length - 1];
		}
		return szLocalize(poLevel.m_TextLookup);
	}

	private static string szLocalize(string szKey)
	{
		if (string.IsNullOrEmpty(szKey))
		{
			return string.Empty;
		}
		return Localization.instance ? Localization.instance.Get(szKey) : szKey;
	}
}
