/*
 * Keeps one scene-wide MissionManager whose m_Missions array defines every mission, and whose
 * array positions tie each Mission to its PersistentData entry. A static array of
 * m_MaxActiveMissions slots holds the missions currently in play. vLoad rebuilds the slots from
 * the persisted active flags. vFillMissions then tops up each empty slot by asking RankManager for
 * a reward value and picking a random available mission of that reward, making that reward tier
 * available again when none is left. Static helpers let gameplay code change a mission by lookup
 * name while caching the Mission in a ref parameter. Awake must run first, since most calls read
 * s_poSingleton.
 */
using UnityEngine;
using System.Collections.Generic;

// Serves as the common interface to the missions.
public class MissionManager : MonoBehaviour
{
    public int m_MaxActiveMissions;
    public Mission[] m_Missions;

    /// <summary>
    /// One entry per slot; null means the slot is empty, and filled slots need not be contiguous.
    /// </summary>
    private static Mission[] m_ActiveMissions;
    /// <summary>
    /// Becomes true after the first vFillMissions.
    /// </summary>
    private static bool m_ActiveMissionsInitialized;
    public MissionCompletePopup m_missionCompletePopup;

    private static MissionManager s_poSingleton = null;

    public static MissionManager poGetInstance()
    {
        return s_poSingleton;
    }

    // NOTE: DOES NOT call Save()!
    public static void vInitPersistentData()
    {
        // Reads s_poSingleton without a check, so Awake must already have run.
        int nMissions = s_poSingleton.m_Missions.Length;
        // Arrays are reallocated only when missing or shorter than the mission count; a longer
        // array is kept, and entries past nMissions are left untouched.
        if (PersistentData.m_MissionActive == null ||
            PersistentData.m_MissionActive.Length < nMissions)
        {
            PersistentData.m_MissionActive = new bool[nMissions];
        }
        if (PersistentData.m_MissionAvailable == null ||
            PersistentData.m_MissionAvailable.Length < nMissions)
        {
            PersistentData.m_MissionAvailable = new bool[nMissions];
        }
        if (PersistentData.m_MissionProgress == null ||
            PersistentData.m_MissionProgress.Length < nMissions)
        {
            PersistentData.m_MissionProgress = new float[nMissions];
        }

        for (int i = 0; i < nMissions; ++i)
        {
            PersistentData.m_MissionActive[i] = false;
            PersistentData.m_MissionAvailable[i] = true;
            PersistentData.m_MissionProgress[i] = 0;
        }

    }

    void Awake()
    {
        // A second manager destroys only its own component and leaves the first as the singleton.
        if (s_poSingleton)
        {
            Destroy(this);
            return;
        }

        s_poSingleton = this;

        // Set m_PersistentIndex for PersistentData retrieval.
        for (int i = (m_Missions.Length - 1); i >= 0; --i)
        {
            // The index is the array position, so reordering m_Missions changes which persisted
            // entries each mission reads.
            m_Missions[i].vSetPersistentIndex(i);
        }

        // Every slot starts empty until vLoad or vFillMissions runs.
        m_ActiveMissions = new Mission[m_MaxActiveMissions];

        enabled = false;
    }

    public void vLoad()
    {
        // Restore active missions.
        int nActiveMissions = 0;
        // Active missions fill the slots in array order from slot 0. Any beyond capacity are
        // logged and reset to inactive and available.
        foreach (Mission poMission in m_Missions)
        {
            if (poMission.bActive())
            {
                if (nActiveMissions < m_MaxActiveMissions)
                {
                    m_ActiveMissions[nActiveMissions++] = poMission;
                }
                else
                {
                    Debug.LogError("MissionManager::vLoad: m_MaxActiveMissions exceeded");
					FlurryAgent.Instance.onError("Err", "MissionManager::vLoad: m_MaxActiveMissions exceeded", this.ToString());
                    poMission.vReset();
                }
            }
        }

        // Fills any slots still empty, then zeroes the per-session progress of non-persistent
        // missions.
        vFillMissions();
        vResetSessionMissions();
    }

    public void vDelete()
    {
        // Resets every mission's persisted state and empties all slots, so vFillMissions draws a
        // fresh set.
        foreach (Mission poMission in s_poSingleton.m_Missions)
        {
            poMission.vReset();
        }
        for (int i = (m_ActiveMissions.Length - 1); i >= 0; --i)
        {
            m_ActiveMissions[i] = null;
        }
        vFillMissions();
    }

    public static bool bComplete(int nSlot)
    {
        Mission poMission = poGetActiveMission(nSlot);
        // Empty or out-of-range slots give false, an empty string, null or 0 in these accessors.
        return poMission == null ? false : poMission.bComplete();
    }

    public static string szGetText(int nSlot)
    {
        Mission poMission = poGetActiveMission(nSlot);
        return poMission == null ? string.Empty : poMission.szGetText();
    }

    public static UISprite poGetIcon(int nSlot)
    {
        Mission poMission = poGetActiveMission(nSlot);
        return poMission == null ? null : poMission.m_Icon;
    }

    public static int nGetReward(int nSlot)
    {
        Mission poMission = poGetActiveMission(nSlot);
        return poMission == null ? 0 : poMission.m_Reward;
    }

    // Find the specified mission in the array.
    private static Mission poGetMission(Mission[] apoMissions, string szMission)
    {
        if (apoMissions == null)
        {
            return null;
        }

        // Searches from the end, so with duplicate lookup names the highest index wins.
        for (int i = (apoMissions.Length - 1); i >= 0; --i)
        {
            if (apoMissions[i].m_Lookup == szMission)
            {
                return apoMissions[i];
            }
        }

        return null;
    }
    public static Mission poGetMission(string szMission)
    {
        if (!s_poSingleton)
        {
            Debug.LogError("MissionManager::poGetMission('" + szMission + "'): not ready");
			FlurryAgent.Instance.onError("Err", "MissionManager::poGetMission('" + szMission + "'): not ready", "MissionManager");
            return null;
        }

        Mission poMission = poGetMission(s_poSingleton.m_Missions, szMission);
        if (poMission == null)
        {
            Debug.LogError("MissionManager::poGetMission('" + szMission + "'): unknown mission");
			FlurryAgent.Instance.onError("Err", "MissionManager::poGetMission('" + szMission + "'): unknown mission", "MissionManager");
            return null;
        }

        return poMission;
    }
    // Cache the mission, so we don't need to do the array lookup below.
    private static void vGetMission(ref Mission poMission, string szMission)
    {
        // Minor optimization:
        // Only get the Mission if we don't already have it.
        if (poMission == null)
        {
            poMission = poGetMission(szMission);
            if (poMission == null)
            {
                return;
            }
        }
        else if (poMission.m_Lookup != szMission)
        {
            Debug.LogError("MissionManager::vGetMission: string mismatch (" + poMission.m_Lookup + " != " + szMission + ")");
			FlurryAgent.Instance.onError("Err", "MissionManager::vGetMission: string mismatch (" + poMission.m_Lookup + " != " + szMission + ")", "MissionManager");
        }
    }

    private static Mission poGetActiveMission(string szMission)
    {
        Mission poMission = poGetMission(m_ActiveMissions, szMission);
        if (poMission == null)
        {
            Debug.LogError("MissionManager::poGetActiveMission('" + szMission + "'): unknown mission");
			FlurryAgent.Instance.onError("Err", "MissionManager::poGetActiveMission('" + szMission + "'): unknown mission", "MissionManager");
            return null;
        }

        return poMission;
    }
    public static Mission poGetActiveMission(int nSlot)
    {
        // Also returns null for an empty slot.
        return (s_poSingleton == null ||
                nSlot < 0 ||
                nSlot >= m_ActiveMissions.Length)
               ? null : m_ActiveMissions[nSlot];
    }

    public static int nGetActiveMissions()
    {
        if (s_poSingleton == null)
        {
            return 0;
        }

        int nActiveMissions = 0;
        for (int i = (m_ActiveMissions.Length - 1); i >= 0; --i)
        {
            if (m_ActiveMissions[i] != null)
            {
                ++nActiveMissions;
            }
        }
        return nActiveMissions;
    }

    // Picks a mission and moves it to the slot. Assumes the slot is currently empty.
    private static void vActivateNextMission(int nSlot)
    {
        // Filled slots are left alone.
        if (s_poSingleton == null ||
            nSlot < 0 ||
            nSlot >= m_ActiveMissions.Length ||
            m_ActiveMissions[nSlot] != null)
        {
            return;
        }

        // Pick a random reward value and try to pick a mission of that value.
        int nReward = RankManager.nGetNextMissionValue();
        // A non-positive reward leaves the slot empty.
        if (nReward <= 0)
        {
            return;
        }
        // Sized to the whole mission list, so every candidate fits.
        Mission[] apoFoundMissions = new Mission[s_poSingleton.m_Missions.Length];
        int nFoundMissions = 0;
        foreach (Mission poMission in s_poSingleton.m_Missions)
        {
            if (poMission.bAvailable() &&
                poMission.m_Reward == nReward &&
                !poMission.bActive())
            {
                apoFoundMissions[nFoundMissions++] = poMission;
            }
        }

        // If there are no missions of the chosen reward value, reset the
        // missions and try again.
        if (nFoundMissions <= 0)
        {
            // vResetMissions makes every inactive mission of this reward available again,
            // including ones finished earlier; active missions are untouched.
            vResetMissions(nReward);
            foreach (Mission poMission in s_poSingleton.m_Missions)
            {
                if (poMission.bAvailable() &&
                    poMission.m_Reward == nReward &&
                    !poMission.bActive())
                {
                    apoFoundMissions[nFoundMissions++] = poMission;
                }
            }
        }

        // There serious shouldn't be any missions of this reward value!
        if (nFoundMissions <= 0)
        {
            return;
        }

        // Activate a random mission.
        Mission poNewMission = apoFoundMissions[Random.Range(0, nFoundMissions)];
        m_ActiveMissions[nSlot] = poNewMission;
        // vActivate sets the flags and zeroes progress; RankManager then moves to its next mission
        // value.
        poNewMission.vActivate();
        RankManager.vAdvanceMission();
    }

    // Deactivate the mission at the slot and randomly pick another inactive mission.
    public static void vDeactivateMission(int nSlot)
    {
        Mission poMission = poGetActiveMission(nSlot);
        if (poMission == null)
        {
            return;
        }

		var parameters = new Dictionary<string, string>();
		parameters.Add("Mission", poMission.m_Lookup);
		FlurryAgent.Instance.logEvent("MissionCompleted", parameters);
        // Deactivation leaves the mission unavailable and locked until a reward-tier reset or
        // vDelete makes it available again.
        poMission.vDeactivate();
        m_ActiveMissions[nSlot] = null;

        // Refills every empty slot, not only the one just cleared.
        vFillMissions();    // bam
    }

    // Fill all the mission slots.
    public static void vFillMissions()
    {
        if (!s_poSingleton)
        {
            return;
        }

        // Visits every slot; vActivateNextMission skips those already filled.
        for (int i = 0; i < s_poSingleton.m_MaxActiveMissions; ++i)
        {
            vActivateNextMission(i);
        }

        m_ActiveMissionsInitialized = true;
    }

    // All nonactive missions with a reward amount of the amount supplied are no longer
    // Available, and can be selected again.
    private static void vResetMissions(int nReward)
    {
        if (!s_poSingleton)
        {
            return;
        }

        foreach (Mission poMission in s_poSingleton.m_Missions)
        {
            if (!poMission.bActive() &&
                poMission.m_Reward == nReward)
            {
                poMission.vReset();
            }
        }
    }

    public static void vResetSessionMissions()
    {
        if (m_ActiveMissions == null)
        {
            return;
        }
        // Missions with m_Persistent keep their progress across sessions; the others are unlocked
        // and set to zero.
        foreach (Mission poMission in m_ActiveMissions)
        {
            if (poMission != null &&
                !poMission.m_Persistent)
            {
                poMission.vResetSession();
            }
        }
    }

    public static bool bActiveMissionsInitialized()
    {
        return m_ActiveMissionsInitialized;
    }

    // Cache the mission, so we don't need to do the array lookup below.
    public static void vSetComplete(ref Mission poMission, string szMission)
    {
        // On the first call poMission is null and is filled by lookup, so a caller can keep the
        // field and skip the search on later calls.
        vGetMission(ref poMission, szMission);
        if (poMission != null)
        {
            poMission.vSetComplete();
        }
    }
    public static void vAdjustProgress(ref Mission poMission, string szMission, float fValue)
    {
        // Like the other wrappers here: resolve through vGetMission, then forward only if a
        // mission was found; an unknown name logs an error and changes nothing.
        vGetMission(ref poMission, szMission);
        if (poMission != null)
        {
            poMission.vAdjustProgress(fValue);
        }
    }
    public static void vSetProgress(ref Mission poMission, string szMission, float fValue)
    {
        vGetMission(ref poMission, szMission);
        if (poMission != null)
        {
            poMission.vSetProgress(fValue);
        }
    }
    public static void vSetProgressIfBetter(ref Mission poMission, string szMission, float fValue)
    {
        vGetMission(ref poMission, szMission);
        if (poMission != null)
        {
            poMission.vSetProgressIfBetter(fValue);
        }
    }
    public static void vLockProgress(ref Mission poMission, string szMission, bool bLock)
    {
        vGetMission(ref poMission, szMission);
        if (poMission != null)
        {
            poMission.vLockProgress(bLock);
        }
    }
    public static float fGetGoal(ref Mission poMission, string szMission)
    {
        vGetMission(ref poMission, szMission);
        // Returns 0 when the name is unknown.
        return poMission != null ? poMission.m_Goal : 0.0f;
    }

    // Manages the Mission Complete popup window.
    public static void ActivateMissionCompletePopup(Mission completedMission)
    {
        // Reads s_poSingleton without a null check, so the manager must be awake.
        if (s_poSingleton.m_missionCompletePopup)
        {
            Debug.Log("[MissionManager] Show Popup Window for " + completedMission + ".");
            s_poSingleton.m_missionCompletePopup.NotifyCompletedMission(completedMission);            
        }
        else
        {
            Debug.LogError("MissionManager does not have a valid MissionCompletePopup reference!  See Startup.unity.");
			FlurryAgent.Instance.onError("Err", "MissionManager does not have a valid MissionCompletePopup reference!  See Startup.unity.", "MissionManager");
        }
    }

    // DEBUG METHODS
    public static void vDebugCompleteOneActiveMission()
    {
        // Walks every slot and skips the empty ones, as filled slots need not be contiguous.
        int nActiveMissions = nGetActiveMissions();
        // The nActiveMissions test only skips the loop when every slot is empty; the first
        // incomplete mission found is completed.
        for (int i = 0; nActiveMissions > 0 && i < m_ActiveMissions.Length; ++i)
        {
            if (poGetActiveMission(i) != null && !poGetActiveMission(i).bComplete())
            {
                poGetActiveMission(i).vSetComplete();
                break;
            }
        }
    }
    public static void vDebugCompleteAllActiveMissions()
    {
        int nActiveMissions = nGetActiveMissions();
        // Completes every filled slot, including missions already complete.
        for (int i = 0; nActiveMissions > 0 && i < m_ActiveMissions.Length; ++i)
        {
            if (poGetActiveMission(i) != null)
            {
                poGetActiveMission(i).vSetComplete();
            }
        }
    }
}
