// Stand-in for NGUI 2.x's inventory example UIItemSlot: a slot showing an item's name on a label, swapping items on click and drop.
using UnityEngine;

public abstract class UIItemSlot : MonoBehaviour
{
	public UILabel label;

	/// <summary>
	/// The item picked up and carried between slots (one for all slots, as NGUI's cursor).
	/// </summary>
	static InvGameItem s_poDraggedItem;

	InvGameItem m_poItem;
	string m_szText = "";

	protected abstract InvGameItem observedItem { get; }

	/// <summary>
	/// Puts the item in the slot and returns the one that was there (or the item itself when refused).
	/// </summary>
	protected abstract InvGameItem Replace(InvGameItem poItem);

	/// <summary>
	/// Carrying an item: drops it here. Otherwise picks this slot's item up.
	/// </summary>
	void OnClick()
	{
		if (s_poDraggedItem != null)
		{
			OnDrop(null);
		}
		else if (m_poItem != null)
		{
			s_poDraggedItem = Replace(null);
		}
	}

	/// <summary>
	/// Puts the carried item here and carries whatever was here instead (a refused item stays carried).
	/// </summary>
	void OnDrop(GameObject poGo)
	{
		s_poDraggedItem = Replace(s_poDraggedItem);
	}

	/// <summary>
	/// Shows the observed item when it changes: its name on the label (the label's first text when empty).
	/// </summary>
	void Update()
	{
		InvGameItem poItem = observedItem;
		if (m_poItem == poItem)
		{
			return;
		}
		m_poItem = poItem;
		if (label != null)
		{
			string szName = (poItem != null) ? poItem.name : null;
			if (string.IsNullOrEmpty(m_szText))
			{
				m_szText = label.text;
			}
			label.text = (szName != null) ? szName : m_szText;
		}
	}
}
