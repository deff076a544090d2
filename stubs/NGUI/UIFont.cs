// Stand-in for NGUI 2.x's UIFont: a font reference (size, replacement) that measures text as a monospaced grid.
using UnityEngine;

public class UIFont : MonoBehaviour
{
	public enum SymbolStyle
	{
		None,
		Uncolored,
	}

	[SerializeField] UIFont m_poReplacement;
	[SerializeField] int m_nSize = 16;

	/// <summary>
	/// A reference font forwards everything to its replacement (DeviceManager swaps SD/HD fonts this way).
	/// </summary>
	public UIFont replacement
	{
		get { return m_poReplacement; }
		set { m_poReplacement = (value != this) ? value : null; }
	}

	/// <summary>
	/// Line height in pixels.
	/// </summary>
	public int size
	{
		get { return (m_poReplacement != null) ? m_poReplacement.size : m_nSize; }
		set { m_nSize = value; }
	}

	/// <summary>
	/// As NGUI 2.x, the result is in multiples of the font size (multiply by the label's localScale for pixels):
	/// x = characters of the longest line, y = number of lines. With encoding, [RRGGBB] and [-] color tags take no room.
	/// </summary>
	public Vector2 CalculatePrintedSize(string szText, bool bEncoding, SymbolStyle eSymbolStyle)
	{
		if (m_poReplacement != null)
		{
			return m_poReplacement.CalculatePrintedSize(szText, bEncoding, eSymbolStyle);
		}
		if (string.IsNullOrEmpty(szText))
		{
			return Vector2.zero;
		}
		if (bEncoding)
		{
			szText = szStripColorTags(szText);
		}
		string[] aszLines = szText.Split('\n');
		int nMaxChars = 0;
		for (int i = 0; i < aszLines.Length; ++i)
		{
			nMaxChars = Mathf.Max(nMaxChars, aszLines[i].TrimEnd('\r').Length);
		}
		return new Vector2(nMaxChars, aszLines.Length);
	}

	static string szStripColorTags(string szText)
	{
		System.Text.StringBuilder poBuilder = new System.Text.StringBuilder(szText.Length);
		int i = 0;
		while (i < szText.Length)
		{
			if (szText[i] == '[')
			{
				if (i + 2 < szText.Length && szText[i + 1] == '-' && szText[i + 2] == ']')
				{
					i += 3;
					continue;
				}
				if (i + 7 < szText.Length && szText[i + 7] == ']' && bIsHex(szText, i + 1, 6))
				{
					i += 8;
					continue;
				}
			}
			poBuilder.Append(szText[i]);
			++i;
		}
		return poBuilder.ToString();
	}

	static bool bIsHex(string szText, int nStart, int nCount)
	{
		for (int i = nStart; i < nStart + nCount; ++i)
		{
			if (!System.Uri.IsHexDigit(szText[i]))
			{
				return false;
			}
		}
		return true;
	}
}
