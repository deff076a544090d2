// The sound: AudioManager's clips and pooled coin voices (Startup), and the AAR screen's coin count with its ticking
// loop. Every clip is a placeholder with a name and a length.
using UnityEngine;

public static partial class Scenes
{
	private const int c_nCoinVoices = 4;

	// AudioManager's inspector data: its voices' volumes, the music cues, the effects and the pooled coin voices.
	static partial void vSetupAudio(AudioManager poManager)
	{
		poManager.m_LoopingMusicVoice.volume = 0.8f;
		poManager.m_OneShotMusicVoice.volume = 0.8f;
		poManager.m_UISoundVoice.volume = 0.9f;
		poManager.m_LoopingSFXVoice.volume = 0.75f;
		poManager.m_FrontEndCue = new AudioClip("FrontEndMusic", 32.0f);
		poManager.m_GameplayMusic = new AudioClip("GameplayMusic", 64.0f);
		poManager.m_AARCue = new AudioClip("AARMusic", 24.0f);
		poManager.m_GameoverCue = new AudioClip("GameOverStinger", 2.5f);
		poManager.m_JitterbeanScreenEffect = new AudioClip("JitterbeanEffect", 1.5f);
		poManager.m_JitterbeanScreenEffectComplete = new AudioClip("JitterbeanEffectComplete", 1.0f);
		poManager.m_PowerUpTimerSFX = new AudioClip("PowerUpTimer", 1.0f);
		poManager.m_ToggleSFXOn = new AudioClip("ToggleSoundOn", 0.3f);
		poManager.m_ToggleMXOn = new AudioClip("ToggleMusicOn", 0.3f);
		poManager.m_ToggleMXOff = new AudioClip("ToggleMusicOff", 0.3f);
		poManager.m_TestTone = new AudioClip("TestTone", 1.0f);
		poManager.m_MultiplierIncrease = new AudioClip("MultiplierIncrease", 0.5f);
		poManager.m_MaxMultiplier = new AudioClip("MaxMultiplier", 0.8f);
		poManager.m_MultiplierReset = new AudioClip("MultiplierReset", 0.5f);
		poManager.m_SoundSuperCoin = new AudioClip("SuperCoin", 0.6f);
		poManager.m_CoinSources = new AudioHelper.AudioSourceContainer[c_nCoinVoices];
		for (int i = 0; i < c_nCoinVoices; ++i)
		{
			AudioSource poSource = poAdd<AudioSource>("CoinVoice" + i, poManager.gameObject);
			poSource.playOnAwake = false;
			poSource.volume = 0.6f;
			poManager.m_CoinSources[i] = new AudioHelper.AudioSourceContainer { m_AudioSource = poSource };
		}
		poManager.m_CoinNormal = new AudioHelper.AudioClipContainer[] { poSoundSet("CoinNormal", 3, 0.4f, 1) };
		poManager.m_CoinMultiplied = new AudioHelper.AudioClipContainer[] { poSoundSet("CoinMultiplied", 3, 0.4f, 2) };
		poManager.m_CoinBump = new AudioHelper.AudioClipContainer[] { poSoundSet("CoinBump", 2, 0.3f, 1) };
	}

	/// <summary>
	/// A container of nClips interchangeable clips "<name>1".."<name>N" of the priority given; with a choice, the same
	/// clip never plays twice in a row.
	/// </summary>
	public static AudioHelper.AudioClipContainer poSoundSet(string szName, int nClips, float fLength, int nPriority)
	{
		AudioHelper.AudioClipContainer poSet = new AudioHelper.AudioClipContainer();
		poSet.m_audioClips = new AudioClip[nClips];
		for (int i = 0; i < nClips; ++i)
		{
			poSet.m_audioClips[i] = new AudioClip(szName + (i + 1), fLength);
		}
		poSet.m_priority = nPriority;
		poSet.doNotRepeatLastClip = nClips > 1;
		return poSet;
	}

	/// <summary>
	/// The AAR screen's count of the coins taken in the run, under poScreen.
	/// </summary>
	public static void vAddCoinCount(GameObject poScreen)
	{
		AARCoinCount poCount = poAdd<AARCoinCount>("CoinCount", poScreen);
		poCount.m_Label = poLabel("Label", poCount.gameObject, "0");
		poCount.m_SoundCount = new AudioClip("CoinCountTick", 0.25f);
	}
}
