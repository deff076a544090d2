/*
 * Stores a mission's progress and its active and available flags in PersistentData arrays indexed
 * by m_PersistentIndex. Every query and change first checks that those arrays exist and that the
 * index was assigned; otherwise reads return defaults and writes do nothing. Every progress change
 * goes through vSetProgress, which clamps to the goal, refreshes the display text and, when the
 * goal is first reached, locks progress, bumps the missions-completed stat and asks MissionManager
 * for the completion popup. The display text is the localized entry for m_Lookup, with its
 * placeholders filled in.
 */
using UnityEngine;

[System.Serializable]
public class
Mission
{
	public string m_Lookup = string.Empty;
	public float m_Goal = 0.0f;
	public bool m_Persistent = false;
	public int m_Reward = 1;
	public UISprite	m_Icon = null;
	
	/// <summary>
	/// Stays -1 until MissionManager assigns the mission's position in its array.
	/// </summary>
	private int m_PersistentIndex = -1;
	private string m_Text = string.Empty;
	private bool m_TextInitialized = false;
	/// <summary>
	/// While true, vSetProgress ignores every change. It is set on completion and by vDeactivate,
	/// and cleared by vReset, vResetSession and vActivate.
	/// </summary>
	private bool m_LockProgress = false;
	/// <summary>
	/// Shared by all missions: the cached localized "MissionProgress" fragment.
	/// </summary>
	private static string m_ProgressString = null;
	/// <summary>
	/// Filled by StatManager.vAdjustStat on first use and reused afterwards.
	/// </summary>
	private static Stat m_StatMissionCompleted = null;

	public void
	vSetPersistentIndex(int nIndex)
	{
		m_PersistentIndex = nIndex;
	}
	
	public void
	vReset()
	{
		if (PersistentData.m_MissionProgress != null && m_PersistentIndex >= 0)
		{
			PersistentData.m_MissionActive[m_PersistentIndex] = false;
			PersistentData.m_MissionAvailable[m_PersistentIndex] = true;
			PersistentData.m_MissionProgress[m_PersistentIndex] = 0;
		}
		m_LockProgress = false;
	}
	
	public void
	vResetSession()
	{
		m_LockProgress = false;
		vSetProgress(0.0f);
	}
	
	public void
	vSetProgress(float fValue)
	{
		// Inactive or locked missions never gain progress.
		if (PersistentData.m_MissionProgress == null || m_PersistentIndex < 0 ||
			!PersistentData.m_MissionActive[m_PersistentIndex] || m_LockProgress)
		{
			return;
		}
		
		float fOldValue = PersistentData.m_MissionProgress[m_PersistentIndex];
		// With goal 10, a value of 12 stores 10 and a value of -3 stores 0.
		float fNewValue = Mathf.Clamp(fValue, 0, m_Goal);
		PersistentData.m_MissionProgress[m_PersistentIndex] = fNewValue;

		vUpdateText();

		Debug.Log("[Mission] Setting Progress of Mission \"" + m_Text + "\" to " + fNewValue + ".");

		// Fires only on the transition from below the goal to at or above it; the lock then stops
		// further changes.
		if (fOldValue < m_Goal && fNewValue >= m_Goal)
		{
			Debug.Log("[Mission] Setting Mission \"" + m_Text + "\" to Complete.");

			vLockProgress(true);
			StatManager.vAdjustStat(ref m_StatMissionCompleted, EStat.MissionCompleted, 1);
			MissionManager.ActivateMissionCompletePopup(this);
		}
	}
	
	public void 
	vSetProgressIfBetter(float fValue)
	{
		// Only raises progress: with progress 5, a value of 3 is ignored.
		if (fValue > fGetProgress())
		{
			vSetProgress(fValue);
		}
	}
	
	public void
	vAdjustProgress(float fValue)
	{
		if (PersistentData.m_MissionProgress == null || m_PersistentIndex < 0)
		{
			return;
		}
		// Negative deltas are allowed; vSetProgress clamps the result at 0.
		vSetProgress(PersistentData.m_MissionProgress[m_PersistentIndex] + fValue);
	}
	
	public void
	vSetComplete()
	{
		vSetProgress(m_Goal);
	}
	
	public void
	vLockProgress(bool bLock)
	{
		m_LockProgress = bLock;
	}
	
	public bool
	bLocked()
	{
		return m_LockProgress;
	}
	
	public float
	fGetProgress()
	{
		if (PersistentData.m_MissionProgress == null || m_PersistentIndex < 0)
		{
			return 0.0f;
		}
		return PersistentData.m_MissionProgress[m_PersistentIndex];
	}
	
	public bool
	bComplete()
	{
		if (PersistentData.m_MissionProgress == null || m_PersistentIndex < 0)
		{
			return false;
		}
		return PersistentData.m_MissionProgress[m_PersistentIndex] >= m_Goal;
	}
	
	public bool
	bActive()
	{
		if (PersistentData.m_MissionProgress == null || m_PersistentIndex < 0)
		{
			return false;
		}
		return PersistentData.m_MissionActive[m_PersistentIndex];
	}

	public bool
	bAvailable()
	{
		if (PersistentData.m_MissionProgress == null || m_PersistentIndex < 0)
		{
			return false;
		}
		return PersistentData.m_MissionAvailable[m_PersistentIndex];
	}

	public void
	vActivate()
	{
		if (PersistentData.m_MissionProgress == null || m_PersistentIndex < 0)
		{
			return;
		}
		PersistentData.m_MissionActive[m_PersistentIndex] = true;
		PersistentData.m_MissionAvailable[m_PersistentIndex] = false;
		m_LockProgress = false;
		// Runs after the flags are set, so the active check inside vSetProgress passes and the
		// text is refreshed.
		vSetProgress(0);
		
		FlurryAgent.Instance.logEvent("MissionActivated", new System.Collections.Generic.Dictionary<string, string>() { { "Mission", m_Lookup } });
	}

	public void
	vDeactivate()
	{
		if (PersistentData.m_MissionProgress == null || m_PersistentIndex < 0)
		{
			return;
		}
		PersistentData.m_MissionActive[m_PersistentIndex] = false;
		PersistentData.m_MissionAvailable[m_PersistentIndex] = false;
		PersistentData.m_MissionProgress[m_PersistentIndex] = 0;
		m_LockProgress = true;
	}
	
	public string 
	szGetText()
	{
		if (!m_TextInitialized)
		{
			vUpdateText();
		}
		return m_Text;
	}

	void
	vUpdateText()
	{
		if (PersistentData.m_MissionProgress == null || m_PersistentIndex < 0 || !Localization.instance)
		{
			return;
		}
		
		m_Text = Localization.instance.Get(m_Lookup);
		
		if (!m_TextInitialized)
		{
			// A result equal to the key is treated as not yet translated, so the text stays
			// uninitialized and a later szGetText tries again.
			if (m_Text == m_Lookup)
			{
				return;
			}
			m_TextInitialized = true;
		}
	
		// <G> becomes the goal truncated to int, and <P> the remainder rounded up: goal 10 with
		// progress 7.2 gives 3.
		m_Text = m_Text.Replace("<G>", ((int)m_Goal).ToString());
		int nDiff = Mathf.CeilToInt(m_Goal - PersistentData.m_MissionProgress[m_PersistentIndex]);
		if (nDiff > 0)
		{
			m_Text = m_Text.Replace("<P>", nDiff.ToString());
		}
		else
		{
			// With nothing left to do, the localized progress fragment is removed from the text
			// instead of filling <P>.
			if (m_ProgressString == null)
			{
				m_ProgressString = Localization.instance.Get("MissionProgress");
			}
			if (m_ProgressString != null)
			{
				m_Text = m_Text.Replace(m_ProgressString, string.Empty);
			}
		}
	}
}
