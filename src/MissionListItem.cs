using UnityEngine;

/// <summary>
/// One mission row: its icon, its reward in points, its text and whether it is complete.
/// </summary>
public class MissionListItem : MonoBehaviour
{
	public UISprite m_Icon;
	public UILabel m_PointValueLabel;
	public UILabel m_TextLabel;
	// Shown when the mission is complete.
	public GameObject m_CompleteMark;

	public void vSetIcon(string szSpriteName)
	{
		if (m_Icon)
		{
			m_Icon.spriteName = szSpriteName;
		}
	}

	public void vSetPointValue(int nPoints)
	{
		if (m_PointValueLabel)
		{
			m_PointValueLabel.text = nPoints.ToString();
		}
	}

	public void vSetText(string szText)
	{
		if (m_TextLabel)
		{
			m_TextLabel.text = szText;
		}
	}

	public void vSetStatus(bool bComplete)
	{
		if (m_CompleteMark)
		{
			m_CompleteMark.SetActive(bComplete);
		}
	}
}
