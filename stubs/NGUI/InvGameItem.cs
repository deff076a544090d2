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
}
