/*
 * Tracks charms and curses in two layers: owned counts per save sit in
 * PersistentData.m_CharmCurseCount, indexed by the enum, while per-run enabled and activated flags
 * live on the inspector-set CharmCurseData entries of one scene instance. Static helpers reach
 * those entries through the singleton, and the lookup gives null when no instance exists. Enabling
 * an item spends one owned count and may apply its effect at once. Activation applies the effect
 * to the player's health or to LeVamp. vReset clears the runtime flags and runs on Awake, on level
 * reset, on load and on delete.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CharmCurseManager : MonoBehaviour
{
	[Serializable]
	public class CharmCurseData
	{
		public ECharmCurse m_Type;
		public bool m_Charm; // True if it can be bought by the player once, false if it's a curse that is automatically picked up (randomly or scripted)
		public int m_Max; // max per save file
		public float m_ScoreMultiplier; // Score multiplier only applies if it's turned on and a curse
		public bool m_ActivateImmediately; // When activated pro-actively, should it activate on the next level or this level?
		public bool m_SingleActivation; // If true, then it's single-use per purchase
		// Runtime member
		private bool m_Enabled;
		public bool m_bEnabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}
		/// <summary>
		/// Set by the first successful bActivateItem; with m_SingleActivation it blocks later
		/// activations until vReset clears it.
		/// </summary>
		private bool m_ActivatedOnce;
		public bool m_bActivatedOnce
		{
			get { return m_ActivatedOnce; }
			set { m_ActivatedOnce = value; }
		}
	}
	public CharmCurseData[] m_CharmCurseData;
	
	private static CharmCurseManager s_poSingleton = null;
	void Awake()
	{
		// A second instance destroys only this component, not its GameObject, and the first
		// singleton stays in place.
		if(s_poSingleton != null)
		{
			GameObject.Destroy(this);
			return;
		}
		s_poSingleton = this;
		vReset();
	}
	public void vReset()
	{
		// Reset as for each level
		foreach(CharmCurseData poData in m_CharmCurseData)
		{
			poData.m_bEnabled = false;
			poData.m_bActivatedOnce = false;
		}
		// Coin.m_ForceMagnet is a shared static and is cleared along with the per-level flags.
		Coin.m_ForceMagnet = false;
	}
	public static void vResetLevel()
	{
		if(s_poSingleton == null) return;
		s_poSingleton.vReset();
	}
	public static CharmCurseManager poGetInstance() { return s_poSingleton; }

	// Save Data
	public static void vInitPersistentData()
	{
		// Zeroes every slot from 0 to Num-1, so the count array must already be allocated with at
		// least Num entries.
		for(int i = 0; i < (int)ECharmCurse.Num; ++i)
		{
			PersistentData.m_CharmCurseCount[i] = 0;
		}
	}
	public static void vLoad()
	{
		// Loading and deleting leave the saved counts alone and only clear the runtime flags.
		if(s_poSingleton == null) return;
		s_poSingleton.vReset();
	}
	public static void vDelete()
	{
		if(s_poSingleton == null) return;
		s_poSingleton.vReset();
	}

	// Counts
	static CharmCurseData poGetCharmCurseData(ECharmCurse eCharmCurse)
	{
		if(s_poSingleton == null) return null;
		
		// A linear search where the first matching entry wins, so a duplicate type later in the
		// array is never used.
		foreach(CharmCurseData poData in s_poSingleton.m_CharmCurseData)
		{
			if(poData.m_Type == eCharmCurse)
			{
				return poData;
			}
		}
		
		Debug.LogError("CharmCurseManager::nGetCount('"+eCharmCurse+"'): not found");
		FlurryAgent.Instance.onError("Err",
		                             "CharmCurseManager::nGetCount('"+eCharmCurse+"'): not found",
		                             "CharmCurseManager");
		return null;
	}
	public static int nGetCount(ECharmCurse eCharmCurse)
	{
		if(PersistentData.m_CharmCurseCount == null)
		{
			Debug.LogError("CharmCurseManager::nGetCount('"+eCharmCurse+"'): PersistentData not ready");
			FlurryAgent.Instance.onError("Err",
			                             "CharmCurseManager::nGetCount('"+eCharmCurse+"'): PersistentData not ready",
			                             "CharmCurseManager");
			return 0;
		}
		
		return PersistentData.m_CharmCurseCount[(int)eCharmCurse];
	}
	public static bool bItemMaxed(ECharmCurse eCharmCurse)
	{
		CharmCurseData poData = poGetCharmCurseData(eCharmCurse);
		// An unknown type counts as maxed, which makes vIncrementItem refuse it.
		if(poData == null) return true;
		
		return nGetCount(eCharmCurse) >= poData.m_Max;
	}
	public static void vIncrementItem(ECharmCurse eCharmCurse, int nCount = 1)
	{
		if(PersistentData.m_CharmCurseCount == null)
		{
			Debug.LogError("CharmCurseManager::vIncrementItem('"+eCharmCurse+"'): PersistentData not ready");
			FlurryAgent.Instance.onError("Err",
			                             "CharmCurseManager::vIncrementItem('"+eCharmCurse+"'): PersistentData not ready",
			                             "CharmCurseManager");
			return;
		}
		if(bItemMaxed(eCharmCurse))
		{
			Debug.LogError("CharmCurseManager::vIncrementItem('"+eCharmCurse+"'): already at max");
			FlurryAgent.Instance.onError("Err",
			                             "CharmCurseManager::vIncrementItem('"+eCharmCurse+"'): already at max",
			                             "CharmCurseManager");
			return;
		}
		// The result is clamped to m_Max: a count of 2, a max of 3 and an nCount of 5 give min(7,
		// 3) = 3.
		PersistentData.m_CharmCurseCount[(int)eCharmCurse] = Mathf.Min(
			PersistentData.m_CharmCurseCount[(int)eCharmCurse] + nCount,
			poGetCharmCurseData(eCharmCurse).m_Max
			);
	}
	public static void vDecrementItem(ECharmCurse eCharmCurse, int nCount = 1)
	{
		if(PersistentData.m_CharmCurseCount == null)
		{
			Debug.LogError("CharmCurseManager::vDecrementItem('"+eCharmCurse+"'): PersistentData not ready");
			FlurryAgent.Instance.onError("Err",
			                             "CharmCurseManager::vDecrementItem('"+eCharmCurse+"'): PersistentData not ready",
			                             "CharmCurseManager");
			return;
		}
		if(PersistentData.m_CharmCurseCount[(int)eCharmCurse] == 0) return;
		// Clamps at zero: a count of 1 with an nCount of 3 gives max(-2, 0) = 0.
		PersistentData.m_CharmCurseCount[(int)eCharmCurse] = Mathf.Max(PersistentData.m_CharmCurseCount[(int)eCharmCurse] - nCount, 0);
	}

	// Enables
	public static bool bEnableItem(ECharmCurse eCharmCurse, bool bEnable = true)
	{
		CharmCurseData poData = poGetCharmCurseData(eCharmCurse);
		// Disabling only clears the flag and returns false. The count spent to enable the item is
		// not given back.
		if(poData != null && poData.m_bEnabled && !bEnable)
		{
			poData.m_bEnabled = false;
			return false;
		}
		// Enabling needs a known type that is not already enabled and at least one owned count.
		// With a count of 1 the item is enabled and the count drops to 0.
		if(poData == null || poData.m_bEnabled || nGetCount(eCharmCurse) <= 0) return false;
		poData.m_bEnabled = true;
		vDecrementItem(eCharmCurse, 1);
		
		if(poData.m_ActivateImmediately)
		{
			// Items that activate immediately apply their effect on enable; all others wait for a
			// later bActivateItem call.
			s_poSingleton.bActivateItem(eCharmCurse);
		}
		
		return true;
	}
	public static bool bItemEnabled(ECharmCurse eCharmCurse)
	{
		CharmCurseData poData = poGetCharmCurseData(eCharmCurse);
		if(poData == null) return false;
		return poData.m_bEnabled;
	}
	
	public bool bActivateItem(ECharmCurse eCharmCurse)
	{
		CharmCurseData poData = poGetCharmCurseData(eCharmCurse);
		
		if(poData == null || !poData.m_bEnabled) return false;
		// A single-activation item applies once per enable. Other items apply on every call,
		// though m_bActivatedOnce stays true after the first.
		if(poData.m_bActivatedOnce && poData.m_SingleActivation) return false;
		poData.m_bActivatedOnce = true;
		
		// Health can be null. The health-based cases are then skipped, yet the item is still
		// marked activated and true is returned.
		LeVampHealth poHealth = LeVamp.poGetHealth();
		switch(eCharmCurse)
		{
			case ECharmCurse.ArmoredHeart:
				if(poHealth)
					poHealth.vGiveArmor();
				break;
			case ECharmCurse.Rejuvenation:
				if(poHealth)
					poHealth.vSetHealth(poHealth.fGetMaxHealth());
				break;
			case ECharmCurse.MaxCharm:
				if(poHealth)
					poHealth.vForceHolyWater();
				break;
			case ECharmCurse.LivreFree:
				// This static flag on LeVamp is not cleared by vReset.
				LeVamp.DoesLivreFree = true;
				break;
		}
		return true;
	}
	
	/// <summary>
	/// Depends on enum order: a charm is any type other than Nil that sits below NumCurses. Nil
	/// therefore counts as a curse.
	/// </summary>
	public static bool bIsCharm(ECharmCurse eCharmCurse) { return
		eCharmCurse != ECharmCurse.Nil && eCharmCurse < ECharmCurse.NumCurses;
	}
	public static bool bIsCurse(ECharmCurse eCharmCurse) { return !bIsCharm(eCharmCurse); }
	public static string strGetName(ECharmCurse eCharmCurse) {
		// The localization key is built from the enum name, so renaming an enum value changes the
		// key.
		return Localization.instance.Get("CharmCurse_Name_" + eCharmCurse);
	}
	public static string strGetDesc(ECharmCurse eCharmCurse)
	{
		return Localization.instance.Get("CharmCurse_Desc_" + eCharmCurse);
	}
	public static float rGetScoreBonus()
	{
		float rValue = 0f;
		foreach(var poData in s_poSingleton.m_CharmCurseData)
		{
			// Uses the m_Charm flag, not bIsCharm. Multipliers of enabled curses add up: 0.5 and
			// 0.25 give 0.75.
			if(poData.m_bEnabled && !poData.m_Charm)
			{
				rValue += poData.m_ScoreMultiplier;
			}
		}
		return rValue;
	}
	
	// Charms
	public static int nGetAffordableCharms()
	{
		int nAfford = 0;
		// Counts the price slots the coin balance covers, regardless of ownership or max.
		for(int i = 0; i < GeneralStore.m_CharmCursePrices.Length; ++i)
		{
			if(PersistentData.nCoins >= GeneralStore.m_CharmCursePrices[i])
				++nAfford;
		}
		return nAfford;
	}
	public static int nGetEnabledCharmCount()
	{
		int nCount = 0;
		// Counts both charms and curses that are enabled.
		foreach (var data in poGetInstance().m_CharmCurseData) {
			if (data.m_bEnabled) {
				++nCount;
			}
		}
		return nCount;
	}

	// Stat Tracking utility
	/// <summary>
	/// Get all the charms and curses currently owned, and their counts.
	/// </summary>
	/// <returns>A dictionary of charms and curses with a non-zero count, and their counts.</returns>
	public static Dictionary<ECharmCurse, int> dictGetCharmCurseCount()
	{
		Dictionary<ECharmCurse, int> dictCharmCurseCounts = new Dictionary<ECharmCurse, int>();
		for (int i = 0; i < (int) ECharmCurse.Num; ++i) {
			ECharmCurse eCharmCurse = (ECharmCurse) i;
			// Exclude rejuv.
			if (eCharmCurse == ECharmCurse.Rejuvenation) {
				continue;
			}
			int nCount = nGetCount (eCharmCurse);
			// Types with a zero count are left out, so an owner with nothing gets an empty
			// dictionary.
			if (nCount != 0) {
				dictCharmCurseCounts.Add (eCharmCurse, nCount);
			}
		}

		return dictCharmCurseCounts;
	}
}
