// Stand-in for NGUI 2.x's UIButton: enabling/disabling a button (its collider) and tinting its target widget.
using UnityEngine;

public class UIButton : MonoBehaviour
{
	/// <summary>
	/// Object whose widget gets tinted; this object when null.
	/// </summary>
	public GameObject tweenTarget;
	public Color disabledColor = new Color(0.5f, 0.5f, 0.5f, 1f);
	public float duration = 0.2f;

	Color m_colDefault = Color.white;
	bool m_bColorInit = false;

	/// <summary>
	/// Color of the target widget when enabled (read from the widget the first time it is needed).
	/// </summary>
	public Color defaultColor
	{
		get
		{
			vInitColor();
			return m_colDefault;
		}
		set
		{
			vInitColor();
			m_colDefault = value;
		}
	}

	/// <summary>
	/// A button is enabled when its collider is, so a disabled button receives no taps.
	/// </summary>
	public bool isEnabled
	{
		get
		{
			Collider poCollider = collider;
			return poCollider != null && poCollider.enabled;
		}
		set
		{
			Collider poCollider = collider;
			if (poCollider != null && poCollider.enabled != value)
			{
				poCollider.enabled = value;
				UpdateColor(value, false);
			}
		}
	}

	void Start()
	{
		vInitColor();
		if (!isEnabled)
		{
			UpdateColor(false, true);
		}
	}

	GameObject poGetTarget()
	{
		return (tweenTarget != null) ? tweenTarget : gameObject;
	}

	void vInitColor()
	{
		if (!m_bColorInit)
		{
			m_bColorInit = true;
			UIWidget poWidget = poGetTarget().GetComponent<UIWidget>();
			if (poWidget != null)
			{
				m_colDefault = poWidget.color;
			}
		}
	}

	/// <summary>
	/// Tints the target widget with the default color (enabled) or the disabled color, at once or over the duration.
	/// </summary>
	public void UpdateColor(bool bShouldBeEnabled, bool bImmediate)
	{
		vInitColor();
		GameObject poTarget = poGetTarget();
		if (poTarget.GetComponent<UIWidget>() == null)
		{
			return;
		}
		Color colColor = bShouldBeEnabled ? m_colDefault : disabledColor;
		TweenColor poTween = TweenColor.Begin(poTarget, bImmediate ? 0f : duration, colColor);
		if (bImmediate)
		{
			poTween.color = colColor;
			poTween.enabled = false;
		}
	}
}
