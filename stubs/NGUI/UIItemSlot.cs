// Stand-in for NGUI 2.x's inventory example UIItemSlot: a slot showing an item (icon, label, background) that swaps items on click and drop.
using UnityEngine;

public abstract class UIItemSlot : MonoBehaviour
{
	public UISprite icon;
	public UIWidget background;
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
	/// Shows the observed item when it changes: its name on the label (the label's first text when empty), its
	/// icon (hidden without one) and its base color on the background.
	/// </summary>
	void Update()
	{
		InvGameItem poItem = observedItem;
		if (m_poItem == poItem)
		{
			return;
		}
		m_poItem = poItem;
		InvBaseItem poBaseItem = (poItem != null) ? poItem.baseItem : null;
		if (label != null)
		{
			string szName = (poItem != null) ? poItem.name : null;
			if (string.IsNullOrEmpty(m_szText))
			{
				m_szText = label.text;
			}
			label.text = (szName != null) ? szName : m_szText;
		}
		if (icon != null)
		{
			if (poBaseItem == null || poBaseItem.iconAtlas == null)
			{
				icon.enabled = false;
			}
			else
			{
				icon.atlas = poBaseItem.iconAtlas;
				icon.spriteName = poBaseItem.iconName;
				icon.enabled = true;
				icon.MakePixelPerfect();
			}
		}
		if (background != null)
		{
			background.color = (poBaseItem != null) ? poBaseItem.color : Color.white;
		}
	}
}
