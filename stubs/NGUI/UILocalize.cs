// Stand-in for NGUI 2.x's UILocalize: sets its UILabel's text from Localization by key, on start, enable and language change.
using System.Collections.Generic;
using UnityEngine;

public class UILocalize : MonoBehaviour
{
	/// <summary>
	/// The enabled UILocalize components, re-localized by Localization when the language changes.
	/// </summary>
	internal static List<UILocalize> s_listEnabled = new List<UILocalize>();

	public string key;

	string m_szLanguage;
	bool m_bStarted = false;

	void OnEnable()
	{
		s_listEnabled.Add(this);
		if (m_bStarted)
		{
			Localize();
		}
	}

	void OnDisable()
	{
		s_listEnabled.Remove(this);
	}

	void Start()
	{
		m_bStarted = true;
		Localize();
	}

	internal void OnLocalize(Localization poLocalization)
	{
		if (m_szLanguage != poLocalization.currentLanguage)
		{
			Localize();
		}
	}

	/// <summary>
	/// The label shows Localization.Get(key). With no key yet, the label's current text becomes the key.
	/// </summary>
	public void Localize()
	{
		Localization poLocalization = Localization.instance;
		UILabel poLabel = GetComponent<UILabel>();
		if (string.IsNullOrEmpty(m_szLanguage) && string.IsNullOrEmpty(key) && poLabel != null)
		{
			key = poLabel.text;
		}
		string szValue = string.IsNullOrEmpty(key) ? "" : poLocalization.Get(key);
		if (poLabel != null)
		{
			poLabel.text = szValue;
		}
		m_szLanguage = poLocalization.currentLanguage;
	}
}
