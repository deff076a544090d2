/*
 * Plays all of the game's sound through one AudioManager instance, which other code reaches
 * through static methods that mostly do nothing until Awake has stored that instance. Music uses a
 * looping voice chosen by cue, plus a one-shot voice for stingers. UI sounds share one voice whose
 * volume and pitch are rescaled from the values captured in Awake. Coin pickups are spread over a
 * pool of 2D voices, with priority-based stealing, and world sounds play on pooled objects. Fades
 * of the music voice and the global listener run in a per-frame coroutine that reads fade records
 * callers may rewrite at any time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//        Handles interface between game and UnityEngine's audio system.
//        Allows more flexibility in altering/mixing audio events and chaining together them together.

//        Handles the playback of all sound effects in a game, including looped and non-looping sounds originating from game world emitters or UI elements, cues and background music.
//        In addition, prepares the game for the ability to turn sounds/music on or off or to adjust playback volume of sound effects and music via game menus.


public class AudioManager : MonoBehaviour
{
	public GameObject m_ParentToObject;
	public AudioSource m_LoopingMusicVoice, m_OneShotMusicVoice, m_UISoundVoice, m_LoopingSFXVoice;
	/// <summary>
	/// Pool of 2D voices used only by vPlayCoinCollectSFX; each entry's AudioSource is registered
	/// in Awake so the sound toggle mutes it.
	/// </summary>
	public AudioHelper.AudioSourceContainer[] m_CoinSources;
	public AudioClip m_GameplayMusic, m_GameoverCue, m_FrontEndCue, m_AARCue;
	public AudioHelper.AudioClipContainer[] m_CoinNormal, m_CoinMultiplied, m_CoinBump;
	public AudioClip m_JitterbeanScreenEffect, m_JitterbeanScreenEffectComplete, m_PowerUpTimerSFX;
	public AudioClip m_IntroCinemaAudio;
	public float m_IntroCinemaVolume;
	public AudioClip m_ToggleSFXOn, m_ToggleMXOn, m_ToggleMXOff, m_TestTone;
	public AudioClip m_MultiplierIncrease, m_MaxMultiplier, m_MultiplierReset;
	public AudioClip m_SoundSuperCoin;
	
	/// <summary>
	/// Indexes into m_CoinSources ordered from most recently started (index 0) to oldest; Awake
	/// sizes it to the coin source count and the coin method reads it when every voice is busy.
	/// </summary>
	private int[] m_RecentVoicePlaybackOrder;
	/// <summary>
	/// Listener volume reached by vDuckAudioListener when ducking; undoing the duck returns to the
	/// listener volume captured in Awake.
	/// </summary>
	public float m_DuckedListenerVolume = 0.4f;
	
	/// <summary>
	/// Selects which clip plays on the looping music voice; None maps to no clip, so asking for it
	/// leaves the voice untouched.
	/// </summary>
	public enum LoopingMusicCue
	{
		None,
		FrontEnd,
		Gameplay,
		AAR
	};
	
	public enum MusicFadeType
	{
		None,
		In,
		Out
	}
	
	/// <summary>
	/// Chooses which fade record and target vFadeVoice drives: the looping music voice's volume or
	/// AudioListener.volume.
	/// </summary>
	public enum FadeableVoice
	{
		None,
		Music,
		Listener
	}

	/// <summary>
	/// Shared fade state; callers rewrite these records and a running vFadeVoice loop reads them
	/// every frame, so a newer request retargets a fade already under way.
	/// </summary>
	private FadeData musicFadeData;
	private FadeData listenerFadeData;

	private static AudioManager s_poSingleton = null;
	
	/// <summary>
	/// When the Ipod flag is true, music cue calls only record m_CurrentMusicCue without playing;
	/// m_bRestartGameplayMusic defers restarting gameplay music to vRestartSuspendedMusic.
	/// </summary>
	private bool m_bSoundIsEnabled, m_bMusicIsEnabled, m_bIpodMusicIsPlaying, m_bRestartGameplayMusic;
	
	/// <summary>
	/// Baseline UI voice settings from Awake; vPlayUISound multiplies them by its arguments so
	/// passing 1 and 1 restores the inspector values.
	/// </summary>
	private float m_initialUISourceVolume = 1.0f;
	private float m_initialUISourcePitch = 1.0f;
	
	private LoopingMusicCue m_CurrentMusicCue;
	
	/// <summary>
	/// Counts overlapping power-ups so the shared timer loop stops only when the last one ends.
	/// </summary>
	private int m_NumOfActivePowerUps;

	/// <summary>
	/// Sources muted and unmuted by vSetSoundEnabled; the music voices are not added here, so the
	/// sound toggle leaves music alone.
	/// </summary>
	private List<AudioSource> m_SFXAudioSourceList = new List<AudioSource>();
	
	private Transform m_ParentToTransform;

	public static AudioManager poGetInstance()  
	{  
		return s_poSingleton;  
	}  

	void Awake()  
	{
		// A second manager returns here without initialising, so only the first instance's fields
		// are ever used through the static methods.
		if (s_poSingleton)  
		{    
			return; 
		}

		s_poSingleton = this;
		
		m_bSoundIsEnabled = true;
		m_bMusicIsEnabled = true;

		// m_CurrentMusicCue is still None at this point, so this only clears the Ipod flag;
		// getLoopingMusicCue returns null and no music starts.
		vUpdateMusicPlaybackState();
		
		m_NumOfActivePowerUps = 0;
		
		m_initialUISourceVolume = m_UISoundVoice.volume;
		m_initialUISourcePitch = m_UISoundVoice.pitch;
		
		// These captured volumes act as the full level that fades return to, so inspector volumes
		// at startup define later fade-in targets.
		musicFadeData.initialVolume = m_LoopingMusicVoice.volume;
		
		listenerFadeData.initialVolume = AudioListener.volume;
		
		vRegisterAudioSource(m_UISoundVoice);
		vRegisterAudioSource(m_LoopingSFXVoice);

		if (m_CoinSources != null)
		{		
			for(int idx = 0; idx < m_CoinSources.Length; ++idx)
			{
				vRegisterAudioSource(m_CoinSources[idx].m_AudioSource);
			}
		}
		
		// The order array starts filled with zeros, not -1, so every slot initially points at
		// voice 0.
		if((m_RecentVoicePlaybackOrder == null) && (m_CoinSources != null))
		{
			m_RecentVoicePlaybackOrder = new int[m_CoinSources.Length];
		}
		
		if (m_ParentToObject)
		{
			m_ParentToTransform = m_ParentToObject.transform;
		}
	}
	

	/// <summary>
	/// Plays a variant from the container at the emitter's position on a pooled object at
	/// unmodified volume.
	/// </summary>
	public static void vPlaySFXAtPoint(AudioHelper.AudioClipContainer clipContainer, Transform emitterTransform)
	{
		if (s_poSingleton)
		{
			float volumeModifier = 1f;
			AudioClip clipToPlay = clipContainer.getAudioClip();
			s_poSingleton.StartCoroutine(s_poSingleton.vCreateSoundObjectAndPlay(clipToPlay, "Sound_SFXObjectNormal", emitterTransform, volumeModifier));
		}
	}
	
	public static void vPlaySFXAtPoint(AudioHelper.AudioClipContainer clipContainer, Transform emitterTransform, float volumeModifier)
	{
		if (s_poSingleton)
		{
			AudioClip clipToPlay = clipContainer.getAudioClip();
			s_poSingleton.StartCoroutine(s_poSingleton.vCreateSoundObjectAndPlay(clipToPlay, "Sound_SFXObjectNormal", emitterTransform, volumeModifier));		
		}
	}
	
	/// <summary>
	/// Requires both the one-shot voice and the game-over clip; otherwise the coroutine ends
	/// without playing or fading.
	/// </summary>
	public static void vPlayGameOverStingerAndFade(float fadeDuration)
	{
		if (s_poSingleton != null)
		{
			s_poSingleton.StartCoroutine(s_poSingleton.vBeginListenerFadeAfterStinger(fadeDuration));
		}
	}

	public static void vPlayGameOverStinger()
	{
		if (s_poSingleton)
		{
			// Clearing the cue means a later vUpdateMusicPlaybackState will not resume the music
			// that was stopped here.
			s_poSingleton.m_CurrentMusicCue = LoopingMusicCue.None;
			
			if(s_poSingleton.m_bIpodMusicIsPlaying == false)
			{
				s_poSingleton.m_LoopingMusicVoice.Stop();
				s_poSingleton.m_OneShotMusicVoice.PlayOneShot(s_poSingleton.m_GameoverCue);
			}
		}
	}

	private IEnumerator vBeginListenerFadeAfterStinger(float fadeDuration)
	{
		if (m_OneShotMusicVoice && m_GameoverCue)
		{
			vPlayGameOverStinger();
			
			// Waiting the clip's full length lets the stinger finish before the whole listener,
			// stinger included, fades out.
			float stingerLength = m_GameoverCue.length;
			yield return new WaitForSeconds(stingerLength);
			vFadeAudioListener(MusicFadeType.Out, fadeDuration);
		}
	}
	
	public static void vPlayLoopingMusicCue(LoopingMusicCue musicCueToPlay)
	{
		if (s_poSingleton)
		{
			s_poSingleton.m_CurrentMusicCue = musicCueToPlay;
			
			if(s_poSingleton.m_bIpodMusicIsPlaying == false)
			{
				AudioClip cueToPlay = s_poSingleton.getLoopingMusicCue(musicCueToPlay);
				s_poSingleton.vBeginLoopingMusicCue(cueToPlay);
			}
		}
	}
	
	public static void vFadeInLoopingMusicCue(LoopingMusicCue musicCueToPlay, float fadeInDuration)
	{
		if (s_poSingleton)
		{
			s_poSingleton.m_CurrentMusicCue = musicCueToPlay;
			
			if(s_poSingleton.m_bIpodMusicIsPlaying == false)
			{
				// Starting from silence gives the fade-in a zero starting point; if the same clip
				// was already playing, it keeps playing and the fade runs from zero anyway.
				s_poSingleton.m_LoopingMusicVoice.volume = 0.0f;
				
				AudioClip cueToPlay = s_poSingleton.getLoopingMusicCue(musicCueToPlay);
				s_poSingleton.vBeginLoopingMusicCue(cueToPlay);
				
				vFadeMusic(MusicFadeType.In, fadeInDuration);
			}
		}
	}

	public static void vStopCurrentLoopingMusicCue()
	{
		if (s_poSingleton && s_poSingleton.m_LoopingMusicVoice)
		{
			s_poSingleton.m_LoopingMusicVoice.Stop();
		}
	}

	private AudioClip getLoopingMusicCue(LoopingMusicCue musicCue)
	{
		AudioClip clipToReturn = null;
		
		switch (musicCue)
		{
			case (LoopingMusicCue.FrontEnd):
				clipToReturn = m_FrontEndCue;
				break;
			case (LoopingMusicCue.Gameplay):
				clipToReturn = m_GameplayMusic;
				break;
			case (LoopingMusicCue.AAR):
				clipToReturn = m_AARCue;
				break;
			default:
				clipToReturn = null;
				break;
		}
		
		return clipToReturn;
	}
	
	private void vBeginLoopingMusicCue(AudioClip musicToPlay)
	{
		if (musicToPlay != null && m_bIpodMusicIsPlaying == false)
		{	
			// Requesting the cue that is already playing does not restart it, so menus can call
			// this repeatedly; a new clip first cuts off any stinger on the one-shot voice.
			if( (s_poSingleton.m_LoopingMusicVoice.isPlaying == false) || (musicToPlay != s_poSingleton.m_LoopingMusicVoice.clip))
			{	
				m_OneShotMusicVoice.Stop();
				m_LoopingMusicVoice.clip = musicToPlay;
				m_LoopingMusicVoice.Play();
			}
		}
	}

	public static void vDuckAudioListener(bool bDuckAudioListener)
	{
		if( (s_poSingleton != null) && (s_poSingleton.m_LoopingMusicVoice != null))
		{
			// Resetting the timer and taking the current listener volume as the start point lets a
			// running listener fade carry on from where it is toward the new target.
			s_poSingleton.listenerFadeData.fadeTimer = 0.0f;
			s_poSingleton.listenerFadeData.previousTargetVolume = AudioListener.volume;
			
			if (bDuckAudioListener == true)
			{
				// Durations here are in frames, so ducking down takes 60 frames and recovering
				// takes 30, whatever the frame rate.
				s_poSingleton.listenerFadeData.fadeDurationInFrames = 60.0f;
				s_poSingleton.listenerFadeData.targetVolume = s_poSingleton.m_DuckedListenerVolume;
				
				s_poSingleton.listenerFadeData.fadeTypeIsFadeIn = false;
			}
			else
			{
				s_poSingleton.listenerFadeData.fadeDurationInFrames = 30.0f;
				s_poSingleton.listenerFadeData.targetVolume = s_poSingleton.listenerFadeData.initialVolume;
				s_poSingleton.listenerFadeData.fadeTypeIsFadeIn = true;
			}
		}
		
		// A new coroutine starts only when none is running and the volume must actually change;
		// otherwise the existing loop, or nothing, handles the new target.
		if(s_poSingleton != null && s_poSingleton.listenerFadeData.fadeInProgress == false && s_poSingleton.listenerFadeData.targetVolume != AudioListener.volume)
		{
			s_poSingleton.listenerFadeData.fadeInProgress = true;
			s_poSingleton.StartCoroutine(s_poSingleton.vFadeVoice(FadeableVoice.Listener));
		}
	}

	public static void vFadeMusic(MusicFadeType fadeType, float durationInSeconds)
	{
		if (s_poSingleton != null)
		{
			// A zero duration jumps straight to silence or to the captured full volume without
			// touching the fade record; negative durations are ignored.
			if(durationInSeconds == 0.0f)
			{
				if(fadeType == MusicFadeType.Out)
				{
					s_poSingleton.m_LoopingMusicVoice.volume = 0.0f;
				}
				else if (fadeType == MusicFadeType.In)
				{
					s_poSingleton.m_LoopingMusicVoice.volume = s_poSingleton.musicFadeData.initialVolume;
				}
			}
			
			else if(durationInSeconds > 0.0f)
			{
				s_poSingleton.musicFadeData.fadeTimer = 0.0f;
				// Seconds become frames at 60 per frame-second, e.g. 2.5 s gives 150 steps; at
				// other frame rates the real duration scales with it.
				s_poSingleton.musicFadeData.fadeDurationInFrames = durationInSeconds * 60.0f;
				s_poSingleton.musicFadeData.previousTargetVolume = s_poSingleton.m_LoopingMusicVoice.volume;
				
				if (fadeType == MusicFadeType.In)
				{
					s_poSingleton.musicFadeData.targetVolume = s_poSingleton.musicFadeData.initialVolume;
					s_poSingleton.musicFadeData.fadeTypeIsFadeIn = true;
				}
				else
				{
					s_poSingleton.musicFadeData.targetVolume = 0.0f;
					s_poSingleton.musicFadeData.fadeTypeIsFadeIn = false;
				}
				
				if(s_poSingleton.musicFadeData.fadeInProgress == false && s_poSingleton.musicFadeData.targetVolume != s_poSingleton.m_LoopingMusicVoice.volume)
				{
					s_poSingleton.StartCoroutine(s_poSingleton.vFadeVoice(FadeableVoice.Music));
					s_poSingleton.musicFadeData.fadeInProgress = true;
				}
			}
		}
	}

	public static void vPlayIntroCinema()
	{
		if (s_poSingleton != null)
		{
			s_poSingleton.m_LoopingMusicVoice.Stop();
			// The intro volume stays on the UI voice until vPlayUISound or
			// vStartJitterbeanAudioEvent sets the volume again.
			s_poSingleton.m_UISoundVoice.volume = s_poSingleton.m_IntroCinemaVolume;
			s_poSingleton.m_UISoundVoice.PlayOneShot(s_poSingleton.m_IntroCinemaAudio);
		}
	}
	
	public static void vStartJitterbeanAudioEvent()
	{
		if (s_poSingleton)
		{
			s_poSingleton.m_UISoundVoice.volume = s_poSingleton.m_initialUISourceVolume;
			s_poSingleton.m_UISoundVoice.PlayOneShot(s_poSingleton.m_JitterbeanScreenEffect);
			// Half pitch slows the looping music for the effect; vFinishJitterbeanAudioEvent or
			// vResetPowerUpCount restores it to 1.
			s_poSingleton.m_LoopingMusicVoice.pitch = 0.5f;
		}
	}

	public static void vFinishJitterbeanAudioEvent()
	{
		if (s_poSingleton)
		{
			s_poSingleton.m_UISoundVoice.PlayOneShot(s_poSingleton.m_JitterbeanScreenEffectComplete);
			s_poSingleton.m_LoopingMusicVoice.pitch = 1f;
		}
	}

	public static void vPlayCoinCollectSFX(AudioHelper.AudioClipContainer clipContainer, Transform coinTransform)
	{
		if (s_poSingleton && (clipContainer != null) && (s_poSingleton.m_CoinSources != null) && 
			(s_poSingleton.m_RecentVoicePlaybackOrder != null))
		{
			int voiceToPlay = -1;
			int uiNewVoicePriority = clipContainer.m_priority;
			// 101 starts above any priority a busy voice can report, so the first eligible voice
			// always beats it.
			int uiOldVoicePriority = 101;
			
			AudioHelper.AudioSourceContainer ASourceContainer = null;
			
			// The first idle voice found is used without looking at priorities.
			for(int iSourceIndex = 0; iSourceIndex < s_poSingleton.m_CoinSources.Length; ++iSourceIndex)
			{
				if(s_poSingleton.m_CoinSources[iSourceIndex].m_AudioSource.isPlaying == false)
				{
					voiceToPlay = iSourceIndex;
					break;
				}
			}
			
			if (voiceToPlay == -1)
			{
				// With every voice busy, the scan runs from oldest to newest and keeps the busy
				// voice with the lowest priority not above the new sound's; the strict < lets the
				// oldest win ties. For a new priority 50 against voices at 30 (newest), 30
				// (oldest) and 70, the oldest 30 is taken; if all exceed 50, nothing plays.
				for (int iPlaybackOrdIndex = s_poSingleton.m_RecentVoicePlaybackOrder.Length - 1; iPlaybackOrdIndex >= 0 ; --iPlaybackOrdIndex)
				{
					if (s_poSingleton.m_RecentVoicePlaybackOrder[iPlaybackOrdIndex] != -1)
					{
						int uiOldVoicePriorityTemp = s_poSingleton.m_CoinSources[s_poSingleton.m_RecentVoicePlaybackOrder[iPlaybackOrdIndex]].getCurrentVoicePriority();
						if (uiOldVoicePriorityTemp <= uiNewVoicePriority && uiOldVoicePriorityTemp < uiOldVoicePriority)
						{
							voiceToPlay = s_poSingleton.m_RecentVoicePlaybackOrder[iPlaybackOrdIndex];
							uiOldVoicePriority = uiOldVoicePriorityTemp;
						}
					}
				}
			}
			
			if (voiceToPlay != -1)
			{
				// Maps the coin's viewport x from 0..1 to a pan of -1..1, e.g. x 0.75 gives (0.75
				// - 0.5) * 2 = 0.5, slightly right.
				float sfxPanValue = (Camera.main.WorldToViewportPoint(coinTransform.position).x - 0.5f) * 2.0f;
				
				ASourceContainer = s_poSingleton.m_CoinSources[voiceToPlay];
				if (ASourceContainer != null)
				{
					ASourceContainer.vPlay2DSoundFromContainer(clipContainer, sfxPanValue);
					
					// Shifts the order entries one step toward the end, then records the chosen
					// voice at index 0 as the most recent.
					for (int iPlaybackOrdIndex = s_poSingleton.m_RecentVoicePlaybackOrder.Length - 1; iPlaybackOrdIndex > 0 ; --iPlaybackOrdIndex)
					{
						if (s_poSingleton.m_RecentVoicePlaybackOrder[iPlaybackOrdIndex] == voiceToPlay)
						{
							s_poSingleton.m_RecentVoicePlaybackOrder[iPlaybackOrdIndex] = -1;
						}
						s_poSingleton.m_RecentVoicePlaybackOrder[iPlaybackOrdIndex] = s_poSingleton.m_RecentVoicePlaybackOrder[iPlaybackOrdIndex - 1];
					}
					s_poSingleton.m_RecentVoicePlaybackOrder[0] = voiceToPlay;
				}
			}
		}
	}
	
	public static void vPlaySuperCoinSFX()
	{
		if (s_poSingleton != null)
		{
			// Plays the clip at half the UI voice's base volume and 1.25 times its base pitch.
			vPlayUISound(s_poSingleton.m_SoundSuperCoin, 0.5f, 1.25f);
		}
	}

	/// <summary>
	/// The multiplier argument does not affect volume or pitch here.
	/// </summary>
	public static void vPlayMultiplierIncreaseSound(float multiplier)
	{
		if(s_poSingleton != null)
		{
			vPlayUISound(s_poSingleton.m_MultiplierIncrease, 1f, 1f);
		}
	}
	
	public static void vPlayMaxMultiplierSound()
	{
		if(s_poSingleton != null)
		{
			vPlayUISound(s_poSingleton.m_MaxMultiplier, 0.6f, 1.5f);
		}
	}

	public static void vPlayMultiplierResetSound()
	{
		if(s_poSingleton != null)
		{
			vPlayUISound(s_poSingleton.m_MultiplierReset, 1f, 0.75f);
		}
	}
	
	public static void vPlayUISound(AudioClip clipToPlay, float volume, float pitch)
	{
		if(s_poSingleton != null)
		{
			if(clipToPlay != null)
			{
				s_poSingleton.m_UISoundVoice.volume = s_poSingleton.m_initialUISourceVolume * volume;
				s_poSingleton.m_UISoundVoice.pitch = s_poSingleton.m_initialUISourcePitch * pitch;
				s_poSingleton.m_UISoundVoice.PlayOneShot(clipToPlay);
			}
		}
	}
	
	public static void vPlayCoinIncrementLoop(AudioClip clipToPlay)
	{
		if(s_poSingleton != null)
		{
			if(clipToPlay != null)
			{
				// Quiet, hard-left settings stay on the shared looping voice; vStopLoopingUISound
				// and vSetPowerUpEnable put back 0.75 volume and centre pan.
				s_poSingleton.m_LoopingSFXVoice.volume = 0.12f;
				s_poSingleton.m_LoopingSFXVoice.pan = -0.9f;
				s_poSingleton.m_LoopingSFXVoice.clip = clipToPlay;
				// The numeric argument is passed as the Play delay, so the loop starts after that
				// delay instead of at once.
				s_poSingleton.m_LoopingSFXVoice.Play(9500);
			}
		}
	}
	
	public static void vStopLoopingUISound()
	{
		if(s_poSingleton != null)
		{
			s_poSingleton.m_LoopingSFXVoice.Stop();
			s_poSingleton.m_LoopingSFXVoice.volume = 0.75f;
			s_poSingleton.m_LoopingSFXVoice.pan = 0.0f;
		}
	}
	
	public static void vKillUISounds()
	{
		if(s_poSingleton != null)
		{
			if(s_poSingleton.m_UISoundVoice != null)
			{
				s_poSingleton.m_UISoundVoice.Stop();
			}
		}
	}

	public static void vSetPowerUpEnable(bool bPowerUpEnabled)
	{
		// The shared looping voice is reset to power-up settings in case the coin loop left it
		// quiet and panned.
		if (s_poSingleton && s_poSingleton.m_LoopingSFXVoice && s_poSingleton.m_PowerUpTimerSFX)
		{
			s_poSingleton.m_LoopingSFXVoice.volume = 0.75f;
			s_poSingleton.m_LoopingSFXVoice.pan = 0.0f;

			if (s_poSingleton.m_NumOfActivePowerUps == 0 && bPowerUpEnabled == true)
			{
				s_poSingleton.m_LoopingSFXVoice.clip = s_poSingleton.m_PowerUpTimerSFX;
				s_poSingleton.m_LoopingSFXVoice.Play();
				s_poSingleton.m_NumOfActivePowerUps++;
			} 
			
			else if (s_poSingleton.m_NumOfActivePowerUps > 0 && bPowerUpEnabled == true)
			{
				s_poSingleton.m_LoopingSFXVoice.Stop();
				s_poSingleton.m_LoopingSFXVoice.clip = s_poSingleton.m_PowerUpTimerSFX;
				s_poSingleton.m_LoopingSFXVoice.Play();
				s_poSingleton.m_NumOfActivePowerUps++;
			} 
			
			else if (bPowerUpEnabled == false)
			{
				// Each disable lowers the count, and the loop stops only when the last power-up
				// ends: from 2, one disable leaves 1 and the clip plays on; the next stops it and
				// sets 0.
				if (s_poSingleton.m_NumOfActivePowerUps > 1)
				{
					s_poSingleton.m_NumOfActivePowerUps--;
				} 
				else
				{
					s_poSingleton.m_LoopingSFXVoice.Stop();
					s_poSingleton.m_NumOfActivePowerUps = 0;
				}
			}
		}
	}

	
	public static void vResetPowerUpCount()
	{
		if (s_poSingleton)
		{
			s_poSingleton.m_LoopingSFXVoice.Stop();
			s_poSingleton.m_NumOfActivePowerUps = 0;
			// Also clears any slowed music pitch left by the jitterbean effect.
			s_poSingleton.m_LoopingMusicVoice.pitch = 1f;			
		}
	}
	
	public static void vRegisterAudioSource(AudioSource audioSourceToRegister)
	{
		if (s_poSingleton != null && audioSourceToRegister != null)
		{
			if(s_poSingleton.m_SFXAudioSourceList.Contains(audioSourceToRegister) == false)
			{
				s_poSingleton.m_SFXAudioSourceList.Add(audioSourceToRegister);
			} else {
				Debug.Log("Tried to register AudioSource that's already registered: " + audioSourceToRegister);
			}
			
			// A newly added source is last in the list, so it is muted at once to match the
			// current sound setting.
			if(s_poSingleton.m_bSoundIsEnabled == false)
			{
				s_poSingleton.m_SFXAudioSourceList[s_poSingleton.m_SFXAudioSourceList.Count - 1].mute = true;
			}
		}
	}
	
	public static void vSetSoundEnabled(bool bSoundEnabled)
	{
		// Unchanged settings return early, so the confirmation sound plays only on a real switch.
		if(s_poSingleton && bSoundEnabled != s_poSingleton.m_bSoundIsEnabled)
		{		
			for(int iVoiceIdx = 0; iVoiceIdx < s_poSingleton.m_SFXAudioSourceList.Count; ++iVoiceIdx)
			{
				if(s_poSingleton.m_SFXAudioSourceList[iVoiceIdx] != null)
				{
					// Null entries can occur when a registered source has been destroyed; they are
					// logged and skipped.
					s_poSingleton.m_SFXAudioSourceList[iVoiceIdx].mute = !bSoundEnabled;
				} else {
					Debug.Log("null AudioSource: " + s_poSingleton.m_SFXAudioSourceList[iVoiceIdx]);
				}
			}
			s_poSingleton.m_bSoundIsEnabled = bSoundEnabled;
			
			if ( s_poSingleton.m_bSoundIsEnabled == true )
			{
				// Played after unmuting, because the UI voice is itself in the muted list.
				AudioManager.vPlayUISound(s_poSingleton.m_ToggleSFXOn, 0.35f, 1.0f);
			} 
		}
	}
	
	public static void vSetMusicEnabled(bool bMusicEnabled)
	{
		if(s_poSingleton && bMusicEnabled != s_poSingleton.m_bMusicIsEnabled)
		{
			if(bMusicEnabled == true)
			{
				s_poSingleton.m_LoopingMusicVoice.mute = false;
				s_poSingleton.m_OneShotMusicVoice.mute = false;
				s_poSingleton.m_bMusicIsEnabled = true;
				
				// These confirmation sounds use the UI voice, which follows the sound setting
				// rather than the music setting, so they can still be heard with music off.
				vPlayUISound(s_poSingleton.m_ToggleMXOn, 0.35f, 1.0f);
			}
			else if (bMusicEnabled == false)
			{
				s_poSingleton.m_LoopingMusicVoice.mute = true;
				s_poSingleton.m_OneShotMusicVoice.mute = true;
				s_poSingleton.m_bMusicIsEnabled = false;
				
				vPlayUISound(s_poSingleton.m_ToggleMXOff, 0.35f, 1.0f);
			}
		}
	}
	
	/// <summary>
	/// Returns false when no manager exists, so callers cannot tell "disabled" from "not yet
	/// created".
	/// </summary>
	public static bool getSoundEnabledState()
	{	
		if(s_poSingleton)
		{
			return s_poSingleton.m_bSoundIsEnabled;
		}
		return false;
	}
	
	public static bool getMusicEnabledState()
	{
		if(s_poSingleton)
		{
			return s_poSingleton.m_bMusicIsEnabled;
		}
		
		return false;
	}
	
	/// <summary>
	/// Clears the Ipod flag and resumes the recorded cue right away, except for gameplay music,
	/// which is only flagged and left for vRestartSuspendedMusic to start.
	/// </summary>
	public static void vUpdateMusicPlaybackState()
	{
		if(s_poSingleton != null)
		{
			s_poSingleton.m_bIpodMusicIsPlaying = false;
			
			if(s_poSingleton.m_CurrentMusicCue != LoopingMusicCue.Gameplay)
			{
				vPlayLoopingMusicCue(s_poSingleton.m_CurrentMusicCue);
			}
			else
			{
				s_poSingleton.m_bRestartGameplayMusic = true;
			}
		}
	}
	
	public static void vRestartSuspendedMusic()
	{
		if(s_poSingleton != null)
		{
			// Restarts only once per flag; the flag is cleared after the cue is requested.
			if(s_poSingleton.m_bRestartGameplayMusic == true && s_poSingleton.m_bIpodMusicIsPlaying == false)
			{
				vPlayLoopingMusicCue(s_poSingleton.m_CurrentMusicCue);
				s_poSingleton.m_bRestartGameplayMusic = false;
			}
		}
	}

	public static void vFadeAudioListener(MusicFadeType fadeType, float durationInSeconds)
	{
		if (s_poSingleton != null)
		{
			if(durationInSeconds == 0.0f)
			{
				if(fadeType == MusicFadeType.Out)
				{
					AudioListener.volume = 0.0f;
				}
				else if (fadeType == MusicFadeType.In)
				{
					AudioListener.volume = s_poSingleton.listenerFadeData.initialVolume;
				}
				// The fade record is updated even for an instant change, so later listener fades
				// start from and aim at values that match the new volume.
				s_poSingleton.setFadeData(ref s_poSingleton.listenerFadeData, durationInSeconds, AudioListener.volume, fadeType);
			}
			
			else if(durationInSeconds > 0.0f)
			{
				s_poSingleton.setFadeData(ref s_poSingleton.listenerFadeData, durationInSeconds, AudioListener.volume, fadeType);
				
				if(s_poSingleton.listenerFadeData.fadeInProgress == false && s_poSingleton.listenerFadeData.targetVolume != AudioListener.volume)
				{
					s_poSingleton.StartCoroutine(s_poSingleton.vFadeVoice(FadeableVoice.Listener));
					s_poSingleton.listenerFadeData.fadeInProgress = true;
				}
			}
		}
	}
	
	private IEnumerator vCreateSoundObjectAndPlay(AudioClip clipToPlay, string audioPrefabString, Transform emitterTransform, float volumeModifier)
	{
		if (s_poSingleton && clipToPlay != null && emitterTransform != null && audioPrefabString != null)
		{
			// Takes a pooled object by prefab name, parented under m_ParentToTransform, which
			// stays null when no parent object was set.
			Transform poSoundTransform = Recycler.poGetObject(audioPrefabString, emitterTransform.position, emitterTransform.rotation, m_ParentToTransform);
			
			if (poSoundTransform != null)
			{
				// The legacy audio shortcut gives the object's AudioSource; without one, the
				// object goes straight back to the pool.
				AudioSource poAudioSource = poSoundTransform.audio;
				
				if (poAudioSource)
				{
					poSoundTransform.position = emitterTransform.position;
					
					float initialVolume = poAudioSource.volume;
					
					// Modifiers outside 0..1 leave the pooled volume unchanged, so they can only
					// lower the sound.
					if(volumeModifier <= 1.0f && volumeModifier >= 0.0f)
					{
						poAudioSource.volume = poAudioSource.volume * volumeModifier;
					}
					
					poAudioSource.clip = clipToPlay;
					poAudioSource.Play();
					
					yield return new WaitForSeconds(poAudioSource.clip.length);
					
					// The original volume is restored before recycling so the next user of this
					// pooled object starts from the prefab's level.
					poAudioSource.volume = initialVolume;
				}
				
				Recycler.vRecycle(poSoundTransform);
			}
		}
	}

	private IEnumerator vFadeVoice(FadeableVoice voiceToFade)
	{
		if (voiceToFade == FadeableVoice.Music)
		{
			// Each iteration yields one frame, so the loop runs fadeDurationInFrames frames and
			// then snaps exactly to the target, clearing fadeInProgress for the next request.
			musicFadeData.previousTargetVolume = m_LoopingMusicVoice.volume;
			while (musicFadeData.fadeTimer < musicFadeData.fadeDurationInFrames)
			{
				m_LoopingMusicVoice.volume = getNextVolumeStepForCurrentFade(musicFadeData, m_LoopingMusicVoice.volume);
				++musicFadeData.fadeTimer;
				yield return true;
			}
			m_LoopingMusicVoice.volume = musicFadeData.targetVolume;
			musicFadeData.fadeInProgress = false;
		}
		
		else if (voiceToFade == FadeableVoice.Listener)
		{
			listenerFadeData.previousTargetVolume = AudioListener.volume;
			while (listenerFadeData.fadeTimer < listenerFadeData.fadeDurationInFrames)
			{
				AudioListener.volume = getNextVolumeStepForCurrentFade(listenerFadeData, AudioListener.volume);
				++listenerFadeData.fadeTimer;
				yield return true;
			}
			AudioListener.volume = listenerFadeData.targetVolume;
			listenerFadeData.fadeInProgress = false;
		}
		yield return true;
	}
	
	private void setFadeData(ref FadeData fadeDataToSet, float durationInSeconds, float currentVolume, MusicFadeType fadeType)
	{
		fadeDataToSet.fadeTimer = 0.0f;
		// Same seconds-to-frames conversion as vFadeMusic; fade-out always aims at 0, fade-in at
		// the captured initial volume.
		fadeDataToSet.fadeDurationInFrames = durationInSeconds * 60.0f;
		fadeDataToSet.previousTargetVolume = currentVolume;
		
		if (fadeType == MusicFadeType.Out)
		{
			fadeDataToSet.fadeTypeIsFadeIn = false;
			fadeDataToSet.targetVolume = 0.0f;
		}
		else
		{
			fadeDataToSet.fadeTypeIsFadeIn = true;
			fadeDataToSet.targetVolume = fadeDataToSet.initialVolume;
		}
	}

	private float getNextVolumeStepForCurrentFade(FadeData fadeData, float currentVolume)
	{
		float newVolume;
		
		// Quadratic curves from previousTargetVolume: rising uses p squared with p = timer /
		// duration, so with start 0, target 0.8 and 60 frames, frame 30 gives 0.25 * 0.8 = 0.2,
		// easing in slowly.
		if (currentVolume < fadeData.targetVolume)
		{
			float fadeProgress = fadeData.fadeTimer / fadeData.fadeDurationInFrames;
			newVolume = fadeProgress * fadeProgress * (fadeData.targetVolume - fadeData.previousTargetVolume) + fadeData.previousTargetVolume;
		}
		else if (currentVolume > fadeData.targetVolume)
		{
			// Falling uses the remaining fraction squared, so the volume drops fast at first.
			// Ducking from 1.0 to 0.4 over 60 frames gives 0.4 + 0.25 * 0.6 = 0.55 at frame 30.
			float fadeProgress = (fadeData.fadeDurationInFrames - fadeData.fadeTimer) / fadeData.fadeDurationInFrames;
			newVolume = fadeData.targetVolume + fadeProgress * fadeProgress * (fadeData.previousTargetVolume - fadeData.targetVolume);
		}
		else
		{
			newVolume = fadeData.targetVolume;
		}
		
		return newVolume;
	}

	/// <summary>
	/// Plays the test tone at the UI voice's base volume and pitch.
	/// </summary>
	public static void vPlayTestTone()
	{
		vPlayUISound(s_poSingleton.m_TestTone, 1.0f, 1.0f);
	}
}
