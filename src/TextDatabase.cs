/*
 * Loads per-language text tables from comma-separated TextAssets and serves string lookups through
 * static methods. The first instance to wake becomes the shared singleton. It then picks the
 * current language from the system language, with fallbacks, and fills every file's dictionary.
 * Lookups return an empty string when no file, language or key matches.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TextDatabase : MonoBehaviour 
{
    [System.Serializable]
    public class LanguageFile
    {
        public TextAsset                m_TextAsset = null;
        public SystemLanguage           m_Language = SystemLanguage.English;
        private Dictionary<string, string> m_Dictionary = new Dictionary<string,string>();
        
        public string szGetString(string szLookup)
        {
            // An absent key, such as an untranslated entry, gives an empty string.
            string szValue;
            return m_Dictionary.TryGetValue(szLookup, out szValue) ? szValue : string.Empty;
        }
        
        public void vBuildDictionary()
        {
            if( m_TextAsset == null )
                return;
            
            // Splitting on both CR and LF with empty entries removed handles either line ending
            // and skips blank lines.
            string[] aLines = m_TextAsset.text.Split( new char[]{'\r', '\n'}, StringSplitOptions.RemoveEmptyEntries );
            char[] oTrimChars = new char[]{' '}; 
            
            foreach (string sLine in aLines)
            {
                // if no comma, skip line
                int nComma = sLine.IndexOf(',');
                if( nComma < 0 )
                    continue;
                
                // get key
                string sKey = sLine.Substring(0, nComma);
                sKey = sKey.Trim();
                
                // get value
                string sData = string.Empty;
                // Only the first comma splits the line, so "A, b,c" gives the key "A" and the
                // value "b,c". The key is trimmed of all whitespace, but the value only of spaces.
                sData = sLine.Substring(nComma + 1, sLine.Length - nComma - 1);
                string sValue = sData.Trim(oTrimChars);
                
                // A key given again takes the later line's value.
                m_Dictionary[sKey] = sValue;
            }
        }
    }
    
    private static TextDatabase  s_poSingleton = null;
	public List<LanguageFile>    m_LanguageFiles = new List<LanguageFile>();
    void Awake () 
	{
        // if we already gots some data...
        if (s_poSingleton)
        {
            // A later instance removes only this component and leaves the first instance's data in
            // place.
            Destroy(this);
            return;
        }
        s_poSingleton = this;
        
        // set language
        vSetLanguage( Application.systemLanguage );
        
        // build dictionaries
        for (int i = m_LanguageFiles.Count - 1; i >= 0; --i)
        {
            m_LanguageFiles[i].vBuildDictionary();
        }
	}
	
	private static LanguageFile m_CurrentLanguageFile = null;
	/// <summary>
	/// Falls back from the requested language to English, then to the first listed file. With no
	/// files, the current file stays null. Without a singleton, nothing changes.
	/// </summary>
	public static void vSetLanguage(SystemLanguage eLanguage)
	{
        if (!s_poSingleton)
            return;
        
		// get the requested language
		m_CurrentLanguageFile = poGetLanguageFile(eLanguage);
        if (m_CurrentLanguageFile != null)
            return;
		
		// try english
		m_CurrentLanguageFile = poGetLanguageFile(SystemLanguage.English);
        if (m_CurrentLanguageFile != null)
            return;
        
        // just take the first one
        if (s_poSingleton.m_LanguageFiles.Count <= 0)
            return;
		
        m_CurrentLanguageFile = s_poSingleton.m_LanguageFiles[0];
	}
	
	/// <summary>
	/// Looks up one named language with no fallback, unlike vSetLanguage.
	/// </summary>
	public static string szGetString(SystemLanguage eLanguage, string szLookup)
	{
		LanguageFile poLanguageFile = poGetLanguageFile(eLanguage);
        if (poLanguageFile == null)
            return string.Empty;

        return poLanguageFile.szGetString(szLookup);
    }
	
	public static string szGetString(string szLookup)
	{
        if (m_CurrentLanguageFile == null)
            return string.Empty;
        
        return m_CurrentLanguageFile.szGetString(szLookup);
	}
	
	private static LanguageFile poGetLanguageFile(SystemLanguage eLanguage)
	{
        if (!s_poSingleton)
            return null;
        
		// Searching from the end makes the last entry win when two files share a language.
		for (int i = s_poSingleton.m_LanguageFiles.Count - 1; i >= 0; --i)
		{
			if (s_poSingleton.m_LanguageFiles[i].m_Language == eLanguage)
			{
				return s_poSingleton.m_LanguageFiles[i];
			}
		}
		return null;
	}
}
