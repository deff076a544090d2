/*
 * Chooses HD or SD UI atlases and fonts at startup, records the platform genuine check and reacts
 * to focus changes. Awake sets the genuine flags and saves the system language. Then, for each
 * ManagedReferenceAtlas and ManagedReferenceFont, it loads a resource named after the target plus
 * " HD" or " SD", tries the other suffix if that fails, and points the reference's replacement at
 * the result. The static HD properties look only at screen width, while Awake's choice also needs
 * the genuine flag. Losing focus saves data and may pause or leave gameplay; regaining focus
 * refreshes the language and starts a new analytics session.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DeviceManager : MonoBehaviour
{
	/// <summary>
	/// Compared with Screen.width, not height: a 1024-wide screen uses HD and a 480-wide one uses
	/// SD.
	/// </summary>
	private static int m_nHDResolutionCutoff = 720;

	/// <summary>
	/// Together with m_DefaultManualWidth this gives the 1.5 reference aspect that
	/// ManualHeightToUse compares against.
	/// </summary>
	public static int m_DefaultManualHeight = 1536;

	public static int m_DefaultManualWidth = 2304;

	private static bool m_bGenuine;

	/// <summary>
	/// Stays false until Awake runs, so callers can tell an unchecked result from a failed one.
	/// </summary>
	private static bool m_bGenuineTestDone;

	public readonly string FlurryAPIKey = "YOUR_FLURRY_API_KEY";

	public static bool isGenuine
	{
		get
		{
			return DeviceManager.m_bGenuine;
		}
	}

	public static bool genuineTestDone
	{
		get
		{
			return DeviceManager.m_bGenuineTestDone;
		}
	}

	/// <summary>
	/// HD needs a width of 720 or above, as in Awake.
	/// </summary>
	public static string m_AtlasTypeName
	{
		get
		{
			if (Screen.width >= DeviceManager.m_nHDResolutionCutoff)
			{
				return "HD";
			}
			return "SD";
		}
	}

	public static bool m_UsingHDAtlases
	{
		get
		{
			if (Screen.width >= DeviceManager.m_nHDResolutionCutoff)
			{
				return true;
			}
			return false;
		}
	}

	public static string m_FontTypeName
	{
		get
		{
			if (Screen.width >= DeviceManager.m_nHDResolutionCutoff)
			{
				return "HD";
			}
			return "SD";
		}
	}

	public static bool m_UsingHDFonts
	{
		get
		{
			if (Screen.width >= DeviceManager.m_nHDResolutionCutoff)
			{
				return true;
			}
			return false;
		}
	}

	public static bool m_UsingHDObjects
	{
		get
		{
			if (Screen.width >= DeviceManager.m_nHDResolutionCutoff)
			{
				return true;
			}
			return false;
		}
	}

	public List<ManagedReferenceAtlas> ReferenceAtlases = new List<ManagedReferenceAtlas>();

	public List<ManagedReferenceFont> ReferenceFonts = new List<ManagedReferenceFont>();

	/// <summary>
	/// Raises the height on screens narrower than 1.5 so the default width still fits. Example:
	/// 1024x768 has aspect 1.333, so the height becomes 1536 * 1.5 / 1.333 = 1728. A 1136x640
	/// screen is wider than 1.5 and gets 1536.
	/// </summary>
	public static int ManualHeightToUse()
	{
		float fDefaultAspect = (float)DeviceManager.m_DefaultManualWidth / (float)DeviceManager.m_DefaultManualHeight;
		float fScreenAspect = (float)Screen.width / (float)Screen.height;
		int nHeight;
		if (fDefaultAspect > fScreenAspect)
		{
			nHeight = Mathf.RoundToInt((float)DeviceManager.m_DefaultManualHeight * (fDefaultAspect / fScreenAspect));
		}
		else
		{
			nHeight = DeviceManager.m_DefaultManualHeight;
		}
		return nHeight;
	}

	private void Awake()
	{
		if (Application.genuineCheckAvailable)
		{
			DeviceManager.m_bGenuine = Application.genuine;
		}
		else
		{
			// Platforms that cannot run the check count as genuine.
			DeviceManager.m_bGenuine = true;
		}
		DeviceManager.m_bGenuineTestDone = true;
		// Stores the enum name, for example "English".
		PlayerPrefs.SetString("Language", Application.systemLanguage.ToString());
		bool flag = Screen.width >= DeviceManager.m_nHDResolutionCutoff && DeviceManager.m_bGenuine;
		Debug.Log("[DeviceManager] Using HD Atlases: " + flag);
		foreach (ManagedReferenceAtlas current in this.ReferenceAtlases)
		{
			Debug.Log("Setting Reference Atlas: " + current.TargetAtlasName);
			UIAtlas replacement = (UIAtlas)Resources.Load(current.TargetAtlasName + (flag ? " HD" : " SD"), typeof(UIAtlas));
			if (replacement == null)
			{
				Debug.LogWarning("[DeviceManager] Couldn't find appropriate atlas for " + current.ReferenceAtlas + "! Checking other atlas!");
				replacement = (UIAtlas)Resources.Load(current.TargetAtlasName + (flag ? " SD" : " HD"), typeof(UIAtlas));
			}
			if (replacement == null)
			{
				// The loop goes on to the next entry, and this reference keeps whatever
				// replacement it had before.
				Debug.LogError("[DeviceManager] Couldn't find any atlas for " + current.ReferenceAtlas + "! Breaking out!");
			}
			else
			{
				current.ReferenceAtlas.replacement = replacement;
				replacement = null;
				Debug.Log("Reference Atlas Successfully Set: " + current.TargetAtlasName);
			}
		}
		foreach (ManagedReferenceFont current2 in this.ReferenceFonts)
		{
			Debug.Log("Setting Reference Font: " + current2.TargetAtlasName);
			UIFont replacement2 = (UIFont)Resources.Load(current2.TargetAtlasName + (flag ? " HD" : " SD"), typeof(UIFont));
			if (replacement2 == null)
			{
				Debug.LogWarning("[DeviceManager] Couldn't find appropriate font for " + current2.ReferenceFont + "! Checking other font!");
				replacement2 = (UIFont)Resources.Load(current2.TargetAtlasName + (flag ? " SD" : " HD"), typeof(UIFont));
			}
			if (replacement2 == null)
			{
				Debug.LogError("[DeviceManager] Couldn't find any font for " + current2.ReferenceFont + "! Breaking out!");
			}
			else
			{
				current2.ReferenceFont.replacement = replacement2;
				replacement2 = null;
				Debug.Log("Reference Font Successfully Set: " + current2.TargetAtlasName);
			}
		}
		// Frees loaded assets that nothing references any more, once every replacement has been
		// set.
		Resources.UnloadUnusedAssets();
	}

	private void Update()
	{
	}

	private void OnApplicationFocus(bool p_fFocus)
	{
		if (p_fFocus)
		{
			PlayerPrefs.SetString("Language", Application.systemLanguage.ToString());
			Localization.instance.currentLanguage = Application.systemLanguage.ToString();
			FlurryAgent.Instance.onStartSession(this.FlurryAPIKey);
			if (RejuvDialog.Instance != null && HUD.poGetInstance() != null)
			{
				HUD.poGetInstance().gameObject.SetActive(true);
			}
		}
		else
		{
			PersistentData.vSave();
			// A time scale of zero means the game is already paused, so only the save and the
			// session end run.
			if (!Mathf.Approximately(Time.timeScale, 0f))
			{
				// After more than 2.5 seconds of play, a living vamp with no RejuvDialog is
				// paused; at 2.5 seconds or less in the gameplay scene, the game returns to the
				// menu instead.
				if (SessionData.fGetGameplayTime() > 2.5f)
				{
					if (LeVamp.poGetHealth().bAlive() && RejuvDialog.Instance == null)
					{
						HUD.poGetInstance().PauseGame();
					}
				}
				else if (SceneManager.CurrentScene == SceneManager.EScene.Gameplay)
				{
					HUD.poGetInstance().ReturnToMenu();
				}
			}
			FlurryAgent.Instance.onEndSession();
		}
	}

	public static string szGetDevice()
	{
		string szDevice = SystemInfo.deviceModel.ToString();
		// Example: "iPad3,4" becomes "iPad3"; a model name with no comma is returned whole.
		int nComma = szDevice.IndexOf(',');
		if (nComma >= 0)
		{
			szDevice = szDevice.Substring(0, nComma);
		}
		return szDevice;
	}
}
