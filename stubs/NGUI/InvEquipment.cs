// Stand-in for NGUI 2.x's inventory example InvEquipment: the items worn, one per slot.
using UnityEngine;

public class InvEquipment : MonoBehaviour
{
	InvGameItem[] m_apoItems;

	/// <summary>
	/// Puts the item in the slot and returns the one it replaces. An item made for another slot is refused and
	/// returned unchanged; Slot.None takes nothing.
	/// </summary>
	public InvGameItem Replace(InvBaseItem.Slot eSlot, InvGameItem poItem)
	{
		InvBaseItem poBaseItem = (poItem != null) ? poItem.baseItem : null;
		if (eSlot == InvBaseItem.Slot.None)
		{
			if (poItem != null)
			{
				Debug.LogWarning("Can't equip \"" + poItem.name + "\" because it doesn't specify an item slot");
			}
			return poItem;
		}
		if (poBaseItem != null && poBaseItem.slot != eSlot)
		{
			return poItem;
		}
		if (m_apoItems == null)
		{
			m_apoItems = new InvGameItem[(int)InvBaseItem.Slot._LastDoNotUse];
		}
		InvGameItem poPrevious = m_apoItems[(int)eSlot - 1];
		m_apoItems[(int)eSlot - 1] = poItem;
		return poPrevious;
	}

	/// <summary>
	/// Equips the item in its base item's slot; returns the item it replaced (or the item itself when refused).
	/// </summary>
	public InvGameItem Equip(InvGameItem poItem)
	{
		if (poItem != null)
		{
			InvBaseItem poBaseItem = poItem.baseItem;
			if (poBaseItem != null)
			{
				return Replace(poBaseItem.slot, poItem);
			}
			Debug.LogWarning("Can't resolve the item ID of " + poItem.baseItemID);
		}
		return poItem;
	}

	public InvGameItem GetItem(InvBaseItem.Slot eSlot)
	{
		if (eSlot != InvBaseItem.Slot.None && m_apoItems != null)
		{
			int nIndex = (int)eSlot - 1;
			if (nIndex < m_apoItems.Length)
			{
				return m_apoItems[nIndex];
			}
		}
		return null;
	}
}
