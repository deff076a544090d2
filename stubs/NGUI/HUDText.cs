// Stand-in for the "HUD Text" add-on's HUDText: keeps the floating texts added to it and drops each when its time is up.
using System.Collections.Generic;
using UnityEngine;

public class HUDText : MonoBehaviour
{
	/// <summary>
	/// Seconds an entry takes to fade out after its stay time.
	/// </summary>
	const float c_fFadeTime = 1f;

	class Entry
	{
		public string m_szText;
		public Color m_colColor;
		public float m_fStart;
		public float m_fStay;
	}

	List<Entry> m_listEntries = new List<Entry>();

	/// <summary>
	/// Whether any entry is still shown.
	/// </summary>
	public bool isVisible
	{
		get { return m_listEntries.Count != 0; }
	}

	/// <summary>
	/// Adds a text (numbers are shown signed, "+5" / "-5") shown for fStay seconds of real time, then faded out.
	/// </summary>
	public void Add(object poValue, Color colColor, float fStay)
	{
		if (!enabled)
		{
			return;
		}
		string szText;
		if (poValue is float || poValue is int || poValue is double)
		{
			float fValue = System.Convert.ToSingle(poValue);
			szText = (fValue < 0f ? "-" : "+") + Mathf.Abs(fValue);
		}
		else
		{
			szText = (poValue != null) ? poValue.ToString() : "";
		}
		Entry poEntry = new Entry();
		poEntry.m_szText = szText;
		poEntry.m_colColor = colColor;
		poEntry.m_fStart = Time.realtimeSinceStartup;
		poEntry.m_fStay = fStay;
		m_listEntries.Add(poEntry);
	}

	void Update()
	{
		float fNow = Time.realtimeSinceStartup;
		for (int i = m_listEntries.Count - 1; i >= 0; --i)
		{
			Entry poEntry = m_listEntries[i];
			if (fNow - poEntry.m_fStart > poEntry.m_fStay + c_fFadeTime)
			{
				m_listEntries.RemoveAt(i);
			}
		}
	}
}
