// Stand-in for NGUI 2.x's UIButton: tinting a button's widget as enabled or disabled (by its collider).
using UnityEngine;

public class UIButton : MonoBehaviour
{
	const float c_fDuration = 0.2f;
	static readonly Color s_colDisabled = new Color(0.5f, 0.5f, 0.5f, 1f);

	Color m_colDefault = Color.white;
	bool m_bColorInit = false;

	/// <summary>
	/// A button is enabled when its collider is, so a disabled button receives no taps and starts tinted.
	/// </summary>
	void Start()
	{
		vInitColor();
		Collider poCollider = collider;
		if (poCollider == null || !poCollider.enabled)
		{
			UpdateColor(false, true);
		}
	}

	void vInitColor()
	{
		if (!m_bColorInit)
		{
			m_bColorInit = true;
			UIWidget poWidget = GetComponent<UIWidget>();
			if (poWidget != null)
			{
				m_colDefault = poWidget.color;
			}
		}
	}

	/// <summary>
	/// Tints the widget with its first color (enabled) or grey (disabled), at once or over the duration.
	/// </summary>
	public void UpdateColor(bool bShouldBeEnabled, bool bImmediate)
	{
		vInitColor();
		if (GetComponent<UIWidget>() == null)
		{
			return;
		}
		Color colColor = bShouldBeEnabled ? m_colDefault : s_colDisabled;
		TweenColor poTween = TweenColor.Begin(gameObject, bImmediate ? 0f : c_fDuration, colColor);
		if (bImmediate)
		{
			poTween.color = colColor;
			poTween.enabled = false;
		}
	}
}
