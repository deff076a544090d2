// Stand-in for NGUI 2.x's UIPanel: holds the clipping settings and a panel-wide alpha; nothing is drawn or clipped.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	[SerializeField] UIDrawCall.Clipping m_eClipping = UIDrawCall.Clipping.None;
	[SerializeField] Vector4 m_vecClipRange = Vector4.zero;
	[SerializeField] Vector2 m_vecClipSoftness = new Vector2(40f, 40f);
	[SerializeField] float m_fAlpha = 1f;

	public UIDrawCall.Clipping clipping
	{
		get { return m_eClipping; }
		set { m_eClipping = value; }
	}

	/// <summary>
	/// Clip rectangle: x, y = center; z, w = width, height (pixels).
	/// </summary>
	public Vector4 clipRange
	{
		get { return m_vecClipRange; }
		set { m_vecClipRange = value; }
	}

	public Vector2 clipSoftness
	{
		get { return m_vecClipSoftness; }
		set { m_vecClipSoftness = value; }
	}

	public float alpha
	{
		get { return m_fAlpha; }
		set { m_fAlpha = Mathf.Clamp01(value); }
	}
}
