// Stand-in for NGUI 2.x's ByteReader: reads UTF-8 text line by line and as a "key = value" dictionary.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class ByteReader
{
	byte[] m_abyBuffer;
	int m_nOffset = 0;

	public ByteReader(TextAsset poAsset)
	{
		m_abyBuffer = (poAsset != null) ? poAsset.bytes : null;
		if (m_abyBuffer != null && m_abyBuffer.Length >= 3 && m_abyBuffer[0] == 0xEF && m_abyBuffer[1] == 0xBB && m_abyBuffer[2] == 0xBF)
		{
			m_nOffset = 3;
		}
	}

	/// <summary>
	/// The next non-empty line (as NGUI, control characters at a line's start are skipped, so blank lines are
	/// never returned), or null at the end.
	/// </summary>
	public string ReadLine()
	{
		if (m_abyBuffer == null)
		{
			return null;
		}
		int nMax = m_abyBuffer.Length;
		while (m_nOffset < nMax && m_abyBuffer[m_nOffset] < 32)
		{
			++m_nOffset;
		}
		if (m_nOffset >= nMax)
		{
			m_nOffset = nMax;
			return null;
		}
		int nEnd = m_nOffset;
		while (nEnd < nMax && m_abyBuffer[nEnd] != '\n' && m_abyBuffer[nEnd] != '\r')
		{
			++nEnd;
		}
		string szLine = Encoding.UTF8.GetString(m_abyBuffer, m_nOffset, nEnd - m_nOffset);
		m_nOffset = nEnd;
		return szLine;
	}

	/// <summary>
	/// Lines "key = value" (split at the first '='; both sides trimmed; "\n" in a value becomes a new line).
	/// Lines starting with "//" and lines without '=' are skipped; a repeated key keeps the last value.
	/// </summary>
	public Dictionary<string, string> ReadDictionary()
	{
		Dictionary<string, string> dictResult = new Dictionary<string, string>();
		char[] achSeparator = new char[] { '=' };
		string szLine;
		while ((szLine = ReadLine()) != null)
		{
			if (szLine.StartsWith("//"))
			{
				continue;
			}
			string[] aszSplit = szLine.Split(achSeparator, 2, System.StringSplitOptions.RemoveEmptyEntries);
			if (aszSplit.Length == 2)
			{
				string szKey = aszSplit[0].Trim();
				string szValue = aszSplit[1].Trim().Replace("\\n", "\n");
				dictResult[szKey] = szValue;
			}
		}
		return dictResult;
	}
}
