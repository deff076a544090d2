// Stand-in for NGUI 2.x's Localization: the current language's "key = value" table, loaded from a TextAsset.
using System.Collections.Generic;
using UnityEngine;

public class Localization : MonoBehaviour
{
	static Localization s_poInstance;

	/// <summary>
	/// Language loaded at Awake when PlayerPrefs has no "Language".
	/// </summary>
	const string c_szStartingLanguage = "English";

	Dictionary<string, string> m_dictValues = new Dictionary<string, string>();
	string m_szLanguage;

	/// <summary>
	/// The Localization of the scene; made on a new "_Localization" object (kept across loads) when there is none.
	/// </summary>
	public static Localization instance
	{
		get
		{
			if (s_poInstance == null)
			{
				GameObject poGo = new GameObject("_Localization");
				DontDestroyOnLoad(poGo);
				s_poInstance = poGo.AddComponent<Localization>();
			}
			return s_poInstance;
		}
	}

	/// <summary>
	/// Setting a language loads the TextAsset of that name (Resources.Load(name)), stores it in PlayerPrefs
	/// "Language" and re-localizes every enabled UILocalize. With no such file the table empties.
	/// </summary>
	public string currentLanguage
	{
		get { return m_szLanguage; }
		set
		{
			if (m_szLanguage == value)
			{
				return;
			}
			if (!string.IsNullOrEmpty(value))
			{
				TextAsset poLoaded = Resources.Load(value, typeof(TextAsset)) as TextAsset;
				if (poLoaded != null)
				{
					vLoad(poLoaded);
					return;
				}
			}
			Debug.LogWarning("Localization: no language file for '" + value + "'");
			m_dictValues.Clear();
			m_szLanguage = value;
			vBroadcast();
		}
	}

	void Awake()
	{
		if (s_poInstance == null || s_poInstance == this)
		{
			s_poInstance = this;
			DontDestroyOnLoad(gameObject);
			currentLanguage = PlayerPrefs.GetString("Language", c_szStartingLanguage);
		}
		else
		{
			Destroy(gameObject);
		}
	}

	void OnDestroy()
	{
		if (s_poInstance == this)
		{
			s_poInstance = null;
		}
	}

	void vLoad(TextAsset poAsset)
	{
		m_szLanguage = poAsset.name;
		PlayerPrefs.SetString("Language", m_szLanguage);
		m_dictValues = new ByteReader(poAsset).ReadDictionary();
		vBroadcast();
	}

	void vBroadcast()
	{
		// Components destroyed without OnDisable (Engine.vReset) are dropped here.
		UILocalize.s_listEnabled.RemoveAll(poLocalize => poLocalize == null);
		UILocalize[] apoLocalizes = UILocalize.s_listEnabled.ToArray();
		for (int i = 0; i < apoLocalizes.Length; ++i)
		{
			if (apoLocalizes[i] != null)
			{
				apoLocalizes[i].OnLocalize(this);
			}
		}
	}

	/// <summary>
	/// The value of the key in the current language, or the key itself when it has none.
	/// </summary>
	public string Get(string szKey)
	{
		string szValue;
		if (szKey != null && m_dictValues.TryGetValue(szKey, out szValue))
		{
			return szValue;
		}
		return szKey;
	}
}
