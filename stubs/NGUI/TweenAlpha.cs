// Stand-in for NGUI 2.x's TweenAlpha: tweens the alpha of the widget (or else the panel) on its object.
using UnityEngine;

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	UIWidget m_poWidget;
	UIPanel m_poPanel;

	public float alpha
	{
		get
		{
			vFindTarget();
			if (m_poWidget != null)
			{
				return m_poWidget.alpha;
			}
			return (m_poPanel != null) ? m_poPanel.alpha : 0f;
		}
		set
		{
			vFindTarget();
			if (m_poWidget != null)
			{
				m_poWidget.alpha = value;
			}
			else if (m_poPanel != null)
			{
				m_poPanel.alpha = value;
			}
		}
	}

	void vFindTarget()
	{
		if (m_poWidget == null && m_poPanel == null)
		{
			m_poWidget = GetComponent<UIWidget>();
			if (m_poWidget == null)
			{
				m_poPanel = GetComponent<UIPanel>();
			}
		}
	}

	protected override void OnUpdate(float fFactor, bool bIsFinished)
	{
		alpha = Mathf.Lerp(from, to, fFactor);
	}
}
