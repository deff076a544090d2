/*
 * Tracks the player's rank and leftover points, all stored in PersistentData, against an
 * inspector-set rank list that wraps around. Each Rank's requirement is the sum of its mission
 * values, and a per-rank index in m_RankManagerRankValueIndex counts how many of those values are
 * used. vAddPoints spends points through as many ranks as they cover. The mission helpers find the
 * first rank, from the current one onwards, that still has a positive value left. The first
 * instance to Awake becomes the singleton, numbers its ranks and disables itself.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RankManager : MonoBehaviour
{
	[Serializable]
	public class Rank
	{
		public string m_Lookup;

		public int[] m_MissionValues;

		public int m_Reward;

		/// <summary>
		/// Stays -1 until Awake assigns the rank's position; every accessor treats a negative value
		/// as no data.
		/// </summary>
		private int m_PersistentIndex = -1;

		public void vSetPersistentIndex(int nIndex)
		{
			this.m_PersistentIndex = nIndex;
		}

		public void vReset()
		{
			if (PersistentData.m_RankManagerRankValueIndex == null || this.m_PersistentIndex < 0)
			{
				return;
			}
			PersistentData.m_RankManagerRankValueIndex[this.m_PersistentIndex] = 0;
		}

		public int nGetRequirement()
		{
			int nRequirement = 0;
			for (int i = 0; i < this.m_MissionValues.Length; i++)
			{
				nRequirement += this.m_MissionValues[i];
			}
			return nRequirement;
		}

		public int nGetNextMissionValue()
		{
			if (PersistentData.m_RankManagerRankValueIndex == null || this.m_PersistentIndex < 0)
			{
				return 0;
			}
			if (PersistentData.m_RankManagerRankValueIndex[this.m_PersistentIndex] >= this.m_MissionValues.Length)
			{
				return 0;
			}
			// Example: with values {5, 10}, index 1 gives 10 and index 2 gives 0.
			return this.m_MissionValues[PersistentData.m_RankManagerRankValueIndex[this.m_PersistentIndex]];
		}

		public void vAdvanceMission()
		{
			if (PersistentData.m_RankManagerRankValueIndex == null || this.m_PersistentIndex < 0)
			{
				return;
			}
			PersistentData.m_RankManagerRankValueIndex[this.m_PersistentIndex]++;
		}
	}

	public RankManager.Rank[] m_Ranks;

	private static RankManager s_poSingleton;

	public static RankManager poGetInstance()
	{
		return RankManager.s_poSingleton;
	}

	/// <summary>
	/// Needs the singleton; an existing index array is zeroed but not resized.
	/// </summary>
	public static void vInitPersistentData()
	{
		PersistentData.m_RankManagerRank = 0;
		PersistentData.m_RankManagerPoints = 0;
		int nRanks = RankManager.s_poSingleton.m_Ranks.Length;
		if (PersistentData.m_RankManagerRankValueIndex == null)
		{
			PersistentData.m_RankManagerRankValueIndex = new int[nRanks];
		}
		for (int i = 0; i < nRanks; i++)
		{
			PersistentData.m_RankManagerRankValueIndex[i] = 0;
		}
	}

	private void Awake()
	{
		// A second RankManager removes only this component, not its GameObject.
		if (RankManager.s_poSingleton)
		{
			UnityEngine.Object.Destroy(this);
			return;
		}
		RankManager.s_poSingleton = this;
		for (int i = this.m_Ranks.Length - 1; i >= 0; i--)
		{
			this.m_Ranks[i].vSetPersistentIndex(i);
		}
		base.enabled = false;
	}

	public static void vAddPoints(int nPoints)
	{
		// Negative points add nothing.
		PersistentData.m_RankManagerPoints += Mathf.Max(0, nPoints);
		RankManager.Rank poRank;
		// Example: with requirements 15 and then 20, 40 points at rank 0 reach rank 1 with 25
		// left, then rank 2 with 5 left.
		while (true)
		{
			poRank = RankManager.poGetRank(PersistentData.m_RankManagerRank);
			if (poRank == null)
			{
				break;
			}
			int nRequirement = poRank.nGetRequirement();
			if (PersistentData.m_RankManagerPoints < nRequirement)
			{
				break;
			}
			PersistentData.m_RankManagerPoints -= nRequirement;
			PersistentData.m_RankManagerRank++;
			// Zeroes the finished rank's mission index so that it starts over when the rank list
			// wraps.
			poRank.vReset();
			Dictionary<string, string> dictParameters = new Dictionary<string, string>();
			dictParameters.Add("Rank", PersistentData.m_RankManagerRank.ToString());
			FlurryAgent.Instance.logEvent("RankIncreased", dictParameters);
		}
	}

	public static int nGetRank()
	{
		return PersistentData.m_RankManagerRank;
	}

	public static int nGetModdedRank()
	{
		// Example: with 5 ranks, rank 7 gives 2.
		return PersistentData.m_RankManagerRank % RankManager.s_poSingleton.m_Ranks.Length;
	}

	public static int nGetMaxRank()
	{
		return RankManager.s_poSingleton.m_Ranks.Length - 1;
	}

	public static string szGetRank()
	{
		return RankManager.szGetRank(PersistentData.m_RankManagerRank);
	}

	public static string szGetRank(int nRank)
	{
		RankManager.Rank poRank = RankManager.poGetRank(nRank);
		if (poRank == null)
		{
			return string.Empty;
		}
		if (!Localization.instance)
		{
			return poRank.m_Lookup;
		}
		return Localization.instance.Get(poRank.m_Lookup);
	}

	public static int nGetPoints()
	{
		return PersistentData.m_RankManagerPoints;
	}

	public static int nGetPointsRequiredForRank(int nRank)
	{
		RankManager.Rank poRank = RankManager.poGetRank(PersistentData.m_RankManagerRank);
		if (poRank == null)
		{
			return 0;
		}
		return poRank.nGetRequirement();
	}

	public static int nGetRewardForCurrentRank()
	{
		RankManager.Rank poRank = RankManager.poGetRank(PersistentData.m_RankManagerRank);
		if (poRank == null)
		{
			return 0;
		}
		return poRank.m_Reward;
	}

	public static int nGetRewardForRank(int nRank)
	{
		RankManager.Rank poRank = RankManager.poGetRank(nRank);
		if (poRank == null)
		{
			return 0;
		}
		return poRank.m_Reward;
	}

	public static int nGetNextMissionValue()
	{
		if (!RankManager.s_poSingleton)
		{
			return 0;
		}
		int nRanks = RankManager.s_poSingleton.m_Ranks.Length;
		// Starts at the current rank's slot and scans forward, without wrapping, to the first rank
		// with a mission value above 0.
		for (int i = PersistentData.m_RankManagerRank % nRanks; i < nRanks; i++)
		{
			int nMissionValue = RankManager.s_poSingleton.m_Ranks[i].nGetNextMissionValue();
			if (nMissionValue > 0)
			{
				return nMissionValue;
			}
		}
		return 0;
	}

	public static void vAdvanceMission()
	{
		if (!RankManager.s_poSingleton)
		{
			return;
		}
		int nRanks = RankManager.s_poSingleton.m_Ranks.Length;
		for (int i = PersistentData.m_RankManagerRank % nRanks; i < nRanks; i++)
		{
			int nMissionValue = RankManager.s_poSingleton.m_Ranks[i].nGetNextMissionValue();
			if (nMissionValue > 0)
			{
				RankManager.s_poSingleton.m_Ranks[i].vAdvanceMission();
				return;
			}
		}
	}

	private static RankManager.Rank poGetRank(int nRank)
	{
		// Logs and reports an error and returns null for a negative rank or a missing singleton;
		// larger ranks wrap by modulo.
		if (!RankManager.s_poSingleton || nRank < 0)
		{
			Debug.LogError("RankManager::poGetRank(" + nRank + "): OOB");
			FlurryAgent.Instance.onError("Err", "RankManager::poGetRank(" + nRank + "): OOB", "RankManager");
			return null;
		}
		nRank %= RankManager.s_poSingleton.m_Ranks.Length;
		return RankManager.s_poSingleton.m_Ranks[nRank];
	}
}
