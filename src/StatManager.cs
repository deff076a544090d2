/*
 * Tracks per-run values for a set of inspector-configured stats and folds them into lifetime best
 * and total values, which are stored in PersistentData arrays indexed by the EStat value.
 * Stat.vAdjustValue handles every increase: it ignores non-positive deltas, updates the session,
 * total and best values, and can send analytics events once per whole unit. StatManager holds the
 * single instance's Stat list and offers static lookups that cache a Stat in a ref parameter. It
 * also resets a level, sends session analytics, reports best and total values to the platform
 * leaderboards and formats a count of seconds as a time string.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Stat
{
	/// <summary>
	/// Localization keys are the prefix followed by the enum name, e.g. "Stat" plus
	/// MissionCompleted. Without Localization.instance the raw key is returned.
	/// </summary>
	private const string m_LocalizationPrefix = "Stat";
	private const string m_CategoryLocalizationPrefix = "StatCategory";

	public EStat m_Stat;
	public EStatCategory m_Category;
	/// <summary>
	/// Sends one event named after the stat per whole unit added.
	/// </summary>
	public bool m_FlurryEach;
	public bool m_FlurryEachWithParameter;
	public string m_FlurryParameterEvent = string.Empty;
	public string m_FlurryParameterCategory = string.Empty;
	public string m_FlurryParameterValue = string.Empty;
	/// <summary>
	/// Sends the same events from the session value when vFlurrySession runs.
	/// </summary>
	public bool m_FlurrySession;
	public bool m_FlurrySessionWithParameter;
	/// <summary>
	/// Leaderboard ids; an empty id skips that report.
	/// </summary>
	public string m_LeaderboardBest = string.Empty;
	public string m_LeaderboardTotal = string.Empty;
	public string m_LeaderboardBestGoogle = string.Empty;
	public string m_LeaderboardTotalGoogle = string.Empty;
	public bool m_Profile;
	public EProfileFormat m_ProfileFormat;
	public string m_ProfileUnitsLookup = string.Empty;

	private float m_SessionValue;
	/// <summary>
	/// True once the session value has beaten the stored best; cleared by vReset.
	/// </summary>
	private bool m_Improved;

	public string m_Text
	{
		get
		{
			return Localization.instance ? Localization.instance.Get(m_LocalizationPrefix + m_Stat) : m_LocalizationPrefix + m_Stat;
		}
	}

	public bool m_bImproved
	{
		get
		{
			return m_Improved;
		}
	}

	public string m_CategoryText
	{
		get
		{
			return Localization.instance ? Localization.instance.Get(m_CategoryLocalizationPrefix + m_Category) : m_CategoryLocalizationPrefix + m_Category;
		}
	}

	public void vReset()
	{
		m_SessionValue = 0.0f;
		m_Improved = false;
	}

	public float fGetSessionValue()
	{
		return m_SessionValue;
	}

	public float fGetBestValue()
	{
		// Indexed by the EStat int value, so the persistent arrays must cover every stat used.
		return PersistentData.m_StatsBest[(int)m_Stat];
	}

	public float fGetTotalValue()
	{
		return PersistentData.m_StatsTotal[(int)m_Stat];
	}

	public void vSetValue(float fValue)
	{
		// Converts to a delta, so values below the session value are ignored: session 5, set 3
		// gives -2 and nothing changes; set 8 adds 3.
		vAdjustValue(fValue - m_SessionValue);
	}
	
	public void vAdjustValue(float fValue)
	{
		if(fValue <= 0)
		{
			return;
		}
		
		m_SessionValue += fValue;
		PersistentData.m_StatsTotal[(int)m_Stat] += fValue;
		// Best compares the whole session value, not the delta: with best 10, a session rising
		// from 9 to 11 stores 11 and sets m_Improved.
		if(m_SessionValue > PersistentData.m_StatsBest[(int)m_Stat])
		{
			PersistentData.m_StatsBest[(int)m_Stat] = m_SessionValue;
			m_Improved = true;
		}
				
		if (m_FlurryEach) 
		{
			// The cast truncates: a delta of 2.7 sends 2 events, and 0.5 sends none although the
			// value is still added.
			for (int i = (int)fValue; i > 0; --i) 
			{
				FlurryAgent.Instance.logEvent (m_Stat.ToString());
			}
		}
		
		if (m_FlurryEachWithParameter) 
		{
			// The parameter event needs both a name and a category; if either is empty, an error
			// is logged and nothing is sent.
			if (m_FlurryParameterEvent.Length <= 0) 
			{
				Debug.LogError("Stat::vAdjustValue('" + m_Stat + "'): FlurryParameterEvent empty");
				FlurryAgent.Instance.onError ("Err", ("Stat::vAdjustValue('" + m_Stat + "'): FlurryParameterEvent empty"), ToString ());
			} 
			else if (m_FlurryParameterCategory.Length <= 0) 
			{
				Debug.LogError("Stat::vAdjustValue('" + m_Stat + "'): FlurryParameterCategory empty");
				FlurryAgent.Instance.onError ("Err", ("Stat::vAdjustValue('" + m_Stat + "'): FlurryParameterCategory empty"), ToString ());
			} 
			else 
			{
				for (int i = (int)fValue; i > 0; --i) 
				{
					FlurryAgent.Instance.logEvent (m_FlurryParameterEvent, new System.Collections.Generic.Dictionary<string, string>() {
								{ m_FlurryParameterCategory, m_FlurryParameterValue.Length > 0 ? m_FlurryParameterValue : m_Stat.ToString() } });
				}
			}
		}
	}
	
	public void vFlurrySession()
	{
		if (m_FlurrySession) 
		{
			// One event per whole unit of session value, e.g. 3.9 sends 3.
			for (int i = (int)m_SessionValue; i > 0; --i) 
			{
				FlurryAgent.Instance.logEvent (m_Stat.ToString());
			}
		}
		
		if (m_FlurrySessionWithParameter) 
		{
			if (m_FlurryParameterEvent.Length <= 0) 
			{
				Debug.LogError("Stat::vFlurrySession('" + m_Stat + "'): FlurryParameterEvent empty");
				FlurryAgent.Instance.onError ("Err", ("Stat::vFlurrySession('" + m_Stat + "'): FlurryParameterEvent empty"), ToString ());
			} 
			else if (m_FlurryParameterCategory.Length <= 0) 
			{
				Debug.LogError("Stat::vFlurrySession('" + m_Stat + "'): FlurryParameterCategory empty");
				FlurryAgent.Instance.onError ("Err", ("Stat::vFlurrySession('" + m_Stat + "'): FlurryParameterCategory empty"), ToString ());
			} 
			else 
			{
				for (int i = (int)m_SessionValue; i > 0; --i) 
				{
					FlurryAgent.Instance.logEvent (m_FlurryParameterEvent, new System.Collections.Generic.Dictionary<string, string>() {
								{ m_FlurryParameterCategory, m_FlurryParameterValue.Length > 0 ? m_FlurryParameterValue : m_Stat.ToString() } });
				}
			}
		}
	}
}

public class StatManager : MonoBehaviour 
{
	public Stat[] m_Stats;
	public bool m_EnableFlurryDebugOutput;
	
	private static StatManager s_poSingleton = null;
	
	public static StatManager 
	poGetInstance()
	{
		return s_poSingleton;
	}
	
	void 
	Awake()
	{
		if (s_poSingleton)
		{
			Destroy(this);
			return;
		}
		
		s_poSingleton = this;
		enabled = false;
	}
	
	public static void
	vInitPersistentData()
	{
		// Zeroes the first 60 entries of both arrays, counting down from 59; the arrays must
		// already hold at least that many.
		int nStat = 60;
		while (--nStat >= 0)
		{
			PersistentData.m_StatsBest[nStat] = 0.0f;
			PersistentData.m_StatsTotal[nStat] = 0.0f;
		}
	}
	
	public static void vResetLevel()
    {
		if (!s_poSingleton) return;
		
		// Clears session values and improvement flags only; best and total persist.
		foreach (Stat poStat in s_poSingleton.m_Stats)
		{
			poStat.vReset();
		}
	}
	
	public static Stat 
	poGetStat(EStat eStat)
	{
		if (!s_poSingleton) return null;
		
		foreach (Stat poStat in s_poSingleton.m_Stats)
		{
			if (poStat.m_Stat == eStat)
			{
				return poStat;
			}
		}
		return null;
	}
	
	public static void
	vGetStat(ref Stat poStat, EStat eStat)
	{
		// Same caching pattern as missions: a null ref is filled by lookup, while a mismatched
		// enum is logged but kept.
		if (poStat == null)
		{
			poStat = poGetStat(eStat);
			if (poStat == null)
			{
				return;
			}
		}
		else if (poStat.m_Stat != eStat)
		{
			Debug.LogError("StatManager::vGetStat: enum mismatch ("+poStat.m_Stat+" != "+eStat+")");
			FlurryAgent.Instance.onError ("Err", ("StatManager::vGetStat: enum mismatch ("+poStat.m_Stat+" != "+eStat+")"), "StatManager");
		}
	}
	
	public static void 
	vSetStat(ref Stat poStat, EStat eStat, float fValue)
	{
		vGetStat(ref poStat, eStat);
		if (poStat != null)
		{
			poStat.vSetValue(fValue);
		}
	}
	
	public static void 
	vAdjustStat(ref Stat poStat, EStat eStat, float fValue)
	{
		vGetStat(ref poStat, eStat);
		if (poStat != null)
		{
			poStat.vAdjustValue(fValue);
		}
	}
	
	public static float 
	fGetStatSession(ref Stat poStat, EStat eStat)
	{
		vGetStat(ref poStat, eStat);
		return poStat != null ? poStat.fGetSessionValue() : 0.0f;
	}
	
	public static float 
	fGetStatBest(ref Stat poStat, EStat eStat)
	{
		vGetStat(ref poStat, eStat);
		return poStat != null ? poStat.fGetBestValue() : 0.0f;
	}
	
	public static float 
	fGetStatTotal(ref Stat poStat, EStat eStat)
	{
		vGetStat(ref poStat, eStat);
		return poStat != null ? poStat.fGetTotalValue() : 0.0f;
	}

	public static void
	vReportToLeaderboards()
	{
		// Reads s_poSingleton without a check. GameCircle uses the non-Google ids; Google Play and
		// any other platform use the Google ids. Values are truncated to long.
		foreach (Stat poStat in s_poSingleton.m_Stats)
		{
			switch (SocialManager.ePlatform)
			{
			case SocialManager.ESocialPlatform.GameCircle:
				if (poStat.m_LeaderboardBest.Length > 0)
					SocialManager.ReportScore(poStat.m_LeaderboardBest, (long)poStat.fGetBestValue());
				if (poStat.m_LeaderboardTotal.Length > 0)
					SocialManager.ReportScore(poStat.m_LeaderboardTotal, (long)poStat.fGetTotalValue());
				break;
			case SocialManager.ESocialPlatform.GooglePlay:
				if (poStat.m_LeaderboardBestGoogle.Length > 0)
					SocialManager.ReportScore(poStat.m_LeaderboardBestGoogle, (long)poStat.fGetBestValue());
				if (poStat.m_LeaderboardTotalGoogle.Length > 0)
					SocialManager.ReportScore(poStat.m_LeaderboardTotalGoogle, (long)poStat.fGetTotalValue());
				break;
			default:
				if (poStat.m_LeaderboardBestGoogle.Length > 0)
					SocialManager.ReportScore(poStat.m_LeaderboardBestGoogle, (long)poStat.fGetBestValue());
				if (poStat.m_LeaderboardTotalGoogle.Length > 0)
					SocialManager.ReportScore(poStat.m_LeaderboardTotalGoogle, (long)poStat.fGetTotalValue());
				break;
			}
		}
	}
	
	public static void
	vFlurrySession()
	{
		// Also needs the singleton; each stat decides from its own flags what it sends.
		foreach (Stat poStat in s_poSingleton.m_Stats)
		{
			poStat.vFlurrySession();
		}
	}
	
	public static string
	szGetTimeString (int nValue, bool bLocalized)
	{
		// Builds from seconds upward: 3725 gives "1h:2m:5s" (5 s, 62 min giving 2 m, 1 h). Days
		// are uncapped, and 0 gives "0s". Localized units need Localization.instance.
		string szTime = (nValue % 60) + (bLocalized ? Localization.instance.Get ("UnitsSeconds") : "s");
		nValue /= 60;
		if (nValue <= 0)
		{
			return szTime;
		}
		szTime = (nValue % 60) + (bLocalized ? Localization.instance.Get ("UnitsMinutes") : "m") + ":" + szTime;
		nValue /= 60;
		if (nValue <= 0)
		{
			return szTime;
		}
		szTime = (nValue % 24) + (bLocalized ? Localization.instance.Get ("UnitsHours") : "h") + ":" + szTime;
		nValue /= 24;
		if (nValue <= 0)
		{
			return szTime;
		}
		szTime = nValue + (bLocalized ? Localization.instance.Get ("UnitsDays") : "d") + ":" + szTime;
		return szTime;
	}
}
