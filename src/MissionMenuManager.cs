using UnityEngine;

/// <summary>
/// The pause menu's mission list: one row per active mission slot, filled each time the menu
/// shows. Rows for empty slots are hidden.
/// </summary>
public class MissionMenuManager : MonoBehaviour
{
	public MissionListItem[] m_Items = new MissionListItem[0];

	void OnEnable()
	{
		for (int nSlot = 0; nSlot < m_Items.Length; ++nSlot)
		{
			MissionListItem poItem = m_Items[nSlot];
			if (!poItem)
			{
				continue;
			}
			if (MissionManager.poGetActiveMission(nSlot) == null)
			{
				poItem.gameObject.SetActive(false);
				continue;
			}
			poItem.gameObject.SetActive(true);
			UISprite poIcon = MissionManager.poGetIcon(nSlot);
			if (poIcon)
			{
				poItem.vSetIcon(poIcon.spriteName);
			}
			poItem.vSetPointValue(MissionManager.nGetReward(nSlot));
			poItem.vSetText(MissionManager.szGetText(nSlot));
			poItem.vSetStatus(MissionManager.bComplete(nSlot));
		}
	}
}
