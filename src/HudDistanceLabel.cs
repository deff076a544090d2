using UnityEngine;

/// <summary>
/// The HUD's distance label: the metres the treadmill has counted in this run.
/// </summary>
public class HudDistanceLabel : MonoBehaviour
{
	public UILabel m_Label;

	private void Update()
	{
		m_Label.text = (int)Treadmill.poGetInstance().fGetTotalDistance() + " m";
	}
}
