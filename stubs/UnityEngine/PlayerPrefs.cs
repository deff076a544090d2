// Stand-in for Unity 4's UnityEngine.PlayerPrefs: int and string values kept in prefs.txt in the data folder,
// written on every change so they survive a restart.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		private static Dictionary<string, object> s_dictValues;

		private static string szFile { get { return Path.Combine(Application.persistentDataPath, "prefs.txt"); } }

		public static void SetInt(string szKey, int nValue) { vSet(szKey, nValue); }
		public static void SetString(string szKey, string szValue) { vSet(szKey, szValue ?? ""); }

		public static int GetInt(string szKey, int nDefault)
		{
			object poValue;
			return dictValues.TryGetValue(szKey, out poValue) && poValue is int ? (int)poValue : nDefault;
		}

		public static string GetString(string szKey, string szDefault)
		{
			object poValue;
			return dictValues.TryGetValue(szKey, out poValue) && poValue is string ? (string)poValue : szDefault;
		}

		public static void DeleteAll()
		{
			dictValues.Clear();
			// The emptied file is written at once here; in Unity the deletion reaches disk only
			// with the next save.
			Save();
		}

		// One line per key: type letter, key and value, tab separated (tabs, newlines and backslashes escaped).
		public static void Save()
		{
			StringBuilder oText = new StringBuilder();
			foreach (KeyValuePair<string, object> kvValue in dictValues)
			{
				string szType = kvValue.Value is int ? "i" : "s";
				string szValue = kvValue.Value is int ? ((int)kvValue.Value).ToString(CultureInfo.InvariantCulture) : (string)kvValue.Value;
				oText.Append(szType).Append('\t').Append(szEscape(kvValue.Key)).Append('\t').Append(szEscape(szValue)).Append('\n');
			}
			File.WriteAllText(szFile, oText.ToString());
		}

		// Reads the file again (Engine.vReset; GAME_DATA_DIR may have changed).
		internal static void vReload()
		{
			s_dictValues = new Dictionary<string, object>();
			if (!File.Exists(szFile))
			{
				return;
			}
			foreach (string szLine in File.ReadAllLines(szFile))
			{
				string[] aszParts = szLine.Split('\t');
				if (aszParts.Length != 3)
				{
					continue;
				}
				string szKey = szUnescape(aszParts[1]);
				string szValue = szUnescape(aszParts[2]);
				if (aszParts[0] == "i")
				{
					s_dictValues[szKey] = int.Parse(szValue, CultureInfo.InvariantCulture);
				}
				else
				{
					s_dictValues[szKey] = szValue;
				}
			}
		}

		private static Dictionary<string, object> dictValues
		{
			get
			{
				if (s_dictValues == null)
				{
					vReload();
				}
				return s_dictValues;
			}
		}

		private static void vSet(string szKey, object poValue)
		{
			dictValues[szKey] = poValue;
			// Every set rewrites the whole file straight away, unlike Unity, which keeps changes
			// in memory until PlayerPrefs.Save or the application quits.
			Save();
		}

		private static string szEscape(string szText)
		{
			return szText.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		private static string szUnescape(string szText)
		{
			StringBuilder oText = new StringBuilder();
			for (int nIndex = 0; nIndex < szText.Length; nIndex++)
			{
				char cChar = szText[nIndex];
				if (cChar == '\\' && nIndex + 1 < szText.Length)
				{
					char cNext = szText[++nIndex];
					cChar = cNext == 't' ? '\t' : (cNext == 'n' ? '\n' : (cNext == 'r' ? '\r' : cNext));
				}
				oText.Append(cChar);
			}
			return oText.ToString();
		}
	}
}
