// Stand-in for NGUI 2.x's UILabel: a text widget (text, font, lineWidth); its size is measured with its font, nothing is drawn.
using UnityEngine;

public class UILabel : UIWidget
{
	[SerializeField] UIFont m_poFont;
	[SerializeField] string m_szText = "";
	[SerializeField] int m_nLineWidth = 0;

	public UIFont font
	{
		get { return m_poFont; }
		set { m_poFont = value; }
	}

	public string text
	{
		get { return m_szText; }
		set { m_szText = (value != null) ? value : ""; }
	}

	/// <summary>
	/// Maximum line width in pixels (0: no limit). Kept as set; the stand-in does not wrap.
	/// </summary>
	public int lineWidth
	{
		get { return m_nLineWidth; }
		set { m_nLineWidth = value; }
	}

	/// <summary>
	/// Printed size in multiples of the font size (characters of the longest line, lines), or 1x1 without font or text.
	/// </summary>
	public override Vector2 relativeSize
	{
		get
		{
			if (m_poFont == null || string.IsNullOrEmpty(m_szText))
			{
				return Vector2.one;
			}
			return m_poFont.CalculatePrintedSize(m_szText, true, UIFont.SymbolStyle.None);
		}
	}

	/// <summary>
	/// As NGUI 2.x: the label's scale becomes the font size, so one relative unit is one pixel-sized glyph.
	/// </summary>
	public override void MakePixelPerfect()
	{
		if (m_poFont != null)
		{
			float fSize = m_poFont.size;
			Vector3 vecScale = cachedTransform.localScale;
			vecScale.x = fSize;
			vecScale.y = fSize;
			vecScale.z = 1f;
			cachedTransform.localScale = vecScale;
		}
		base.MakePixelPerfect();
	}
}
