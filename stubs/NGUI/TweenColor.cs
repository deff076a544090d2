// Stand-in for NGUI 2.x's TweenColor: tweens the color of the widget on its object.
using UnityEngine;

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	UIWidget m_poWidget;

	public Color color
	{
		get
		{
			vFindTarget();
			return (m_poWidget != null) ? m_poWidget.color : Color.black;
		}
		set
		{
			vFindTarget();
			if (m_poWidget != null)
			{
				m_poWidget.color = value;
			}
		}
	}

	void vFindTarget()
	{
		if (m_poWidget == null)
		{
			m_poWidget = GetComponent<UIWidget>();
		}
	}

	protected override void OnUpdate(float fFactor, bool bIsFinished)
	{
		color = Color.Lerp(from, to, fFactor);
	}

	/// <summary>
	/// Tweens the object's widget color from its current color to the given one.
	/// </summary>
	public static TweenColor Begin(GameObject poGo, float fDuration, Color colColor)
	{
		TweenColor poComp = UITweener.Begin<TweenColor>(poGo, fDuration);
		poComp.from = poComp.color;
		poComp.to = colColor;
		if (fDuration <= 0f)
		{
			poComp.Sample(1f, true);
			poComp.enabled = false;
		}
		return poComp;
	}
}
