using UnityEngine;

/// <summary>
/// Beside AudioManager: keeps its sound and music settings in PlayerPrefs ("SoundEnabled", "MusicEnabled": 1 on, 0 off)
/// and puts them back at the start.
/// </summary>
public class SoundSettings : MonoBehaviour
{
	private const string c_szSoundKey = "SoundEnabled";
	private const string c_szMusicKey = "MusicEnabled";

	private void Start()
	{
		if (PlayerPrefs.GetInt(c_szSoundKey, 1) == 0)
		{
			AudioManager.vSetSoundEnabled(false);
		}
		if (PlayerPrefs.GetInt(c_szMusicKey, 1) == 0)
		{
			// Without the toggle-off sound that a player's click hears.
			AudioManager poManager = GetComponent<AudioManager>();
			AudioClip poToggle = poManager.m_ToggleMXOff;
			poManager.m_ToggleMXOff = null;
			AudioManager.vSetMusicEnabled(false);
			poManager.m_ToggleMXOff = poToggle;
		}
	}

	private void Update()
	{
		vKeep(c_szSoundKey, AudioManager.getSoundEnabledState());
		vKeep(c_szMusicKey, AudioManager.getMusicEnabledState());
	}

	private static void vKeep(string szKey, bool bEnabled)
	{
		int nValue = bEnabled ? 1 : 0;
		if (PlayerPrefs.GetInt(szKey, 1) != nValue)
		{
			PlayerPrefs.SetInt(szKey, nValue);
			PlayerPrefs.Save();
		}
	}
}
