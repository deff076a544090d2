using UnityEngine;

/// <summary>
/// One charm or curse button of the HUD's charm and curse menu (HUD.CharmCurseItems): which item it stands for, its
/// icon, and the effect shown once it is picked. A click reaches HUD.ActivateCharmCurse through the button's
/// collider, which the HUD switches on and off.
/// </summary>
public class CharmCurseItem : MonoBehaviour
{
	public ECharmCurse CharmCurseType;
	public GameObject m_Icon;
	public GameObject m_VFX;

	public void vShowIcon()
	{
		m_Icon.SetActive(true);
	}

	public void vHideIcon()
	{
		m_Icon.SetActive(false);
	}

	public void vShowVFX()
	{
		m_VFX.SetActive(true);
	}

	public void vHideVFX()
	{
		m_VFX.SetActive(false);
	}
}
