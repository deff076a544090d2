// Stand-in for NGUI 2.x's inventory example InvGameItem: an item instance (base item, quality, level) and its stats.
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class InvGameItem
{
	public enum Quality
	{
		Broken,
		Cursed,
		Damaged,
		Worn,
		Sturdy,
		Polished,
		Improved,
		Crafted,
		Superior,
		Enchanted,
		Epic,
		Legendary,
		_LastDoNotUse,
	}

	[SerializeField] int m_nBaseItemID = 0;
	public Quality quality = Quality.Sturdy;
	public int itemLevel = 1;

	InvBaseItem m_poBaseItem;

	public InvGameItem(int nId)
	{
		m_nBaseItemID = nId;
	}

	public InvGameItem(int nId, InvBaseItem poBaseItem)
	{
		m_nBaseItemID = nId;
		m_poBaseItem = poBaseItem;
	}

	public int baseItemID
	{
		get { return m_nBaseItemID; }
	}

	/// <summary>
	/// The base item given at construction, else looked up by ID in the databases.
	/// </summary>
	public InvBaseItem baseItem
	{
		get
		{
			if (m_poBaseItem == null)
			{
				m_poBaseItem = InvDatabase.FindByID(m_nBaseItemID);
			}
			return m_poBaseItem;
		}
	}

	/// <summary>
	/// "Quality BaseName", e.g. "Sturdy Sword"; null without a base item.
	/// </summary>
	public string name
	{
		get { return (baseItem != null) ? quality.ToString() + " " + baseItem.name : null; }
	}

	/// <summary>
	/// Stat factor: the quality's factor (Cursed -1, Broken 0 ... Legendary 3) times a curve of itemLevel / 50.
	/// </summary>
	public float statMultiplier
	{
		get
		{
			float fMult = 0f;
			switch (quality)
			{
			case Quality.Cursed: fMult = -1f; break;
			case Quality.Broken: fMult = 0f; break;
			case Quality.Damaged: fMult = 0.25f; break;
			case Quality.Worn: fMult = 0.9f; break;
			case Quality.Sturdy: fMult = 1f; break;
			case Quality.Polished: fMult = 1.1f; break;
			case Quality.Improved: fMult = 1.25f; break;
			case Quality.Crafted: fMult = 1.5f; break;
			case Quality.Superior: fMult = 1.75f; break;
			case Quality.Enchanted: fMult = 2f; break;
			case Quality.Epic: fMult = 2.5f; break;
			case Quality.Legendary: fMult = 3f; break;
			}
			float fLinear = itemLevel / 50f;
			return fMult * Mathf.Lerp(fLinear, fLinear * fLinear, 0.5f);
		}
	}

	/// <summary>
	/// The base item's stats scaled by statMultiplier (rounded; zeros dropped; same stat and modifier merged).
	/// </summary>
	public List<InvStat> CalculateStats()
	{
		List<InvStat> listStats = new List<InvStat>();
		if (baseItem == null)
		{
			return listStats;
		}
		float fMult = statMultiplier;
		List<InvStat> listBase = baseItem.stats;
		for (int i = 0; i < listBase.Count; ++i)
		{
			InvStat poBase = listBase[i];
			int nAmount = Mathf.RoundToInt(fMult * poBase.amount);
			if (nAmount == 0)
			{
				continue;
			}
			bool bFound = false;
			for (int j = 0; j < listStats.Count; ++j)
			{
				if (listStats[j].id == poBase.id && listStats[j].modifier == poBase.modifier)
				{
					listStats[j].amount += nAmount;
					bFound = true;
					break;
				}
			}
			if (!bFound)
			{
				InvStat poStat = new InvStat();
				poStat.id = poBase.id;
				poStat.modifier = poBase.modifier;
				poStat.amount = nAmount;
				listStats.Add(poStat);
			}
		}
		return listStats;
	}
}
