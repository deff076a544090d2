using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The sound from the start's clicks: AudioManager's music cues and fades, the effects through the pooled voices and
	/// AudioHelper's containers, the AAR coin count, the sound and music settings, the animation events' and the mob's
	/// sounds; read from the voices' state and from the "Audio: play" lines the start prints.
	/// </summary>
	public class SoundTests
	{
		private const string c_szAAR = "/Root_AAR/AARScreen/";

		private static AudioManager poAudio()
		{
			return AudioManager.poGetInstance();
		}

		// A run from the main menu: until the vampire is in play, then nAliveFrames with his health kept full under
		// armour (no hit hurts him), then on to the AAR when bToTheEnd. No power-ups come: the stops they bring (draining
		// hypnotised Le Wursts) would move the frame a sign is passed in.
		private static string szRunFromMenu(int nAliveFrames, bool bToTheEnd)
		{
			return TestGame.szOutput(() =>
			{
				TestGame.vRun("click StartButton", "frames 2");
				GameObject.Find("/Root_Gameplay/GameplayAnchor").transform.Find("SpawnManagerPowerUps").gameObject.SetActive(false);
				TestGame.vRunUntil(() => SessionData.bGameReady() && SessionData.fGetGameplayTime() > 0.5f, 600);
				vKeepAlive(nAliveFrames);
				if (bToTheEnd)
				{
					TestGame.vRunUntil(() => TestGame.bSceneEnabled("AAR"), 6000);
				}
			});
		}

		private static void vKeepAlive(int nFrames)
		{
			vHoldHealth(LeVamp.poGetHealth().fGetMaxHealth(), nFrames);
		}

		// His health held at fHealth, under armour, for nFrames.
		private static void vHoldHealth(float fHealth, int nFrames)
		{
			for (int i = 0; i < nFrames; i++)
			{
				LeVamp.poGetHealth().vSetHealth(fHealth);
				LeVamp.poGetHealth().vGiveArmor();
				Host.vRunFrames(1);
			}
		}

		private static List<string> alistPlayed(string szOutput, string szPattern)
		{
			List<string> listPlayed = new List<string>();
			foreach (Match poMatch in Regex.Matches(szOutput, "Audio: play (" + szPattern + ") on (\\S+)"))
			{
				listPlayed.Add(poMatch.Groups[1].Value + " " + poMatch.Groups[2].Value);
			}
			return listPlayed;
		}

		[Fact]
		public void MusicCuesFollowTheScreensWithTheirFades()
		{
			TestGame.vStartFresh(200);
			AudioSource poMusic = poAudio().m_LoopingMusicVoice;
			Assert.Equal("FrontEndMusic", poMusic.clip.name);
			Assert.True(poMusic.isPlaying && poMusic.loop);
			Assert.Equal(0.8f, poMusic.volume, 3);

			// Leaving a menu fades the menu's music in again from silence, without starting it over.
			TestGame.vRun("click LeCryptButton", "frames 2", "click /Root_LeCryptMenuScreen/LeCryptMenuScreen/AchievementsButton", "frames 2");
			float fTime = poMusic.time;
			TestGame.vRun("click /Root_AchievementsMenu/ExitButton", "frames 20");
			Assert.InRange(poMusic.volume, 0.01f, 0.4f);
			Assert.True(poMusic.time > fTime);
			TestGame.vRun("frames 45", "click /Root_LeCryptMenuScreen/LeCryptMenuScreen/ExitButton", "frames 2");
			Assert.Equal(0.8f, poMusic.volume, 3);

			// A run has its own music; at its end the stinger stops it, then the AAR has its cue.
			string szOut = szRunFromMenu(0, true);
			List<string> listMusic = alistPlayed(szOut, "\\w*Music|GameOverStinger");
			Assert.Equal(new List<string> { "GameplayMusic LoopingMusicVoice", "GameOverStinger OneShotMusicVoice", "AARMusic LoopingMusicVoice" }, listMusic);
			Assert.Equal("AARMusic", poMusic.clip.name);
			Assert.True(poMusic.isPlaying);

			// A new run from the AAR; quitting it from the pause menu silences the listener, then fades it in again over
			// the main menu's music.
			TestGame.vRun("frames 40", "tap 640 360", "frames 2", "click " + c_szAAR + "RestartButton");
			vKeepAlive(60);
			Assert.Equal("GameplayMusic", poMusic.clip.name);
			TestGame.vRun("click PauseButton", "frames 2", "click PauseQuit");
			TestGame.vRunUntil(() => TestGame.bSceneEnabled("Frontend"), 300);
			TestGame.vRun("frames 10");
			Assert.InRange(AudioListener.volume, 0.0f, 0.5f);
			Assert.Equal("FrontEndMusic", poMusic.clip.name);
			Assert.True(poMusic.isPlaying);
			TestGame.vRun("frames 60");
			Assert.Equal(1.0f, AudioListener.volume, 3);
			Assert.Equal(0, Engine.s_nExceptionCount);
		}

		[Fact]
		public void EffectsPlayThroughPooledVoicesFromContainers()
		{
			TestGame.vStartFresh(200);
			int nCoins = PersistentData.nCoins;
			string szOut = szRunFromMenu(1500, true);

			// Each coin taken sounds on one of AudioManager's pooled coin voices, a clip from the coin's container.
			List<string> listCoins = alistPlayed(szOut, "CoinCollect\\d");
			Assert.NotEmpty(listCoins);
			Assert.True(PersistentData.nCoins > nCoins);
			foreach (string szPlayed in listCoins)
			{
				Assert.Matches("^CoinCollect[12] CoinVoice[0-3]$", szPlayed);
			}

			// A sign passed far enough glints on a sound object from the Recycler's pool (under AudioManager while it
			// plays), at the quieter volume asked for; the object goes back to the pool.
			Assert.Matches("Audio: play SignGlint[12] on Sound_SFXObjectNormal vol 0\\.15", szOut);
			Assert.Null(poAudio().transform.Find("Sound_SFXObjectNormal"));

			// The mob's shouts: a clip at random from its container (two clips), never the same one twice in a row.
			List<string> listShouts = alistPlayed(szOut, "MobShout\\d");
			Assert.True(listShouts.Count >= 4, string.Join(", ", listShouts));
			for (int i = 1; i < listShouts.Count; i++)
			{
				Assert.NotEqual(listShouts[i - 1], listShouts[i]);
			}
			Assert.Equal(0, Engine.s_nExceptionCount);
		}

		// AudioHelper's containers on a voice of their own: one of the default priority, 0, plays on the idle voice; one
		// that must not repeat its last clip but holds no other plays it again rather than look for another for ever.
		[Fact]
		public void AContainerPlaysOnAnIdleVoiceAndRepeatsAClipItHasNoOtherFor()
		{
			TestGame.vStartFresh(1);
			AudioHelper.AudioSourceContainer poVoice = new AudioHelper.AudioSourceContainer();
			poVoice.m_AudioSource = new GameObject("Voice").AddComponent<AudioSource>();
			AudioClip poShout = new AudioClip("Shout", 0.1f);
			AudioHelper.AudioClipContainer poShouts = new AudioHelper.AudioClipContainer();
			poShouts.m_audioClips = new AudioClip[] { poShout, poShout };
			poShouts.doNotRepeatLastClip = true;
			poVoice.vPlaySoundFromContainer(poShouts);
			Assert.True(poVoice.m_AudioSource.isPlaying);
			Host.vRunFrames(10);
			Assert.False(poVoice.m_AudioSource.isPlaying);
			Assert.True(System.Threading.Tasks.Task.Run(() => poVoice.vPlaySoundFromContainer(poShouts)).Wait(5000));
			Assert.True(poVoice.m_AudioSource.isPlaying);
			Assert.Same(poShout, poVoice.m_AudioSource.clip);
		}

		[Fact]
		public void AARCountsTheRunsCoinsWhileItsLoopTicks()
		{
			TestGame.vStartFresh(200);
			int nBefore = PersistentData.nCoins;
			string szOut = szRunFromMenu(600, true);
			int nTaken = PersistentData.nCoins - nBefore;
			Assert.True(nTaken > 0);

			// The count starts with the screen: AudioManager's coin increment loop, quiet, to the left, after the
			// screen's own cue; it stops when the count is done, and the looping voice is as it was.
			Assert.Contains("Audio: play CoinCountTick on LoopingSFXVoice vol 0.12 after 0.22 s", szOut);
			AudioSource poLoop = poAudio().m_LoopingSFXVoice;
			UILabel poLabel = GameObject.Find(c_szAAR + "CoinCount/Label").GetComponent<UILabel>();
			Assert.True(poLoop.isPlaying && poLoop.loop);
			Assert.Equal(-0.9f, poLoop.pan, 3);
			TestGame.vRun("frames 20");
			Assert.InRange(int.Parse(poLabel.text), 0, nTaken - 1);
			Assert.True(poLoop.isPlaying && poLoop.time > 0.0f);
			TestGame.vRun("frames 30");
			Assert.Equal(nTaken.ToString(), poLabel.text);
			Assert.False(poLoop.isPlaying);
			Assert.Equal(0.75f, poLoop.volume, 3);
			Assert.Equal(0.0f, poLoop.pan, 3);

			// A restarted run counts only its own coins.
			TestGame.vRun("frames 40", "tap 640 360", "frames 2", "click " + c_szAAR + "RestartButton");
			nBefore = PersistentData.nCoins;
			vKeepAlive(300);
			TestGame.vRunUntil(() => TestGame.bSceneEnabled("AAR"), 6000);
			TestGame.vRun("frames 60");
			Assert.Equal((PersistentData.nCoins - nBefore).ToString(), poLabel.text);
			Assert.Equal(0, Engine.s_nExceptionCount);
		}

		[Fact]
		public void SoundAndMusicSettingsMuteWhatTheyNameForTheSession()
		{
			TestGame.vStartFresh(200);
			szRunFromMenu(0, false);
			AudioManager poManager = poAudio();
			AudioSource poMusic = poManager.m_LoopingMusicVoice;
			AudioSource[] apoEffects = { poManager.m_UISoundVoice, poManager.m_LoopingSFXVoice, poManager.m_CoinSources[0].m_AudioSource, ChaseManager.poGetInstance().audio };

			// The pause menu pauses the listener. Sound off mutes the effects' voices, not the music; music off mutes
			// the music voices; checked is off.
			TestGame.vRun("click PauseButton", "frames 2");
			Assert.True(AudioListener.pause);
			TestGame.vRun("click PauseSound", "frames 2");
			Assert.False(AudioManager.getSoundEnabledState());
			Assert.All(apoEffects, poSource => Assert.True(poSource.mute));
			Assert.False(poMusic.mute);
			TestGame.vRun("click PauseMusic", "frames 2");
			Assert.True(poMusic.mute && poManager.m_OneShotMusicVoice.mute);
			Assert.True(GameObject.Find("PauseSound/Checkbox").GetComponent<UICheckbox>().isChecked);
			Assert.True(GameObject.Find("PauseMusic/Checkbox").GetComponent<UICheckbox>().isChecked);
			TestGame.vRun("click PauseResume", "frames 2");
			Assert.False(AudioListener.pause);

			// A restart turns both on again, as AudioManager does at every start.
			TestGame.vRestart(200);
			poMusic = poAudio().m_LoopingMusicVoice;
			Assert.True(AudioManager.getSoundEnabledState() && AudioManager.getMusicEnabledState() && !poMusic.mute);

			// Going to the background pauses the listener (the music stands still); coming back resumes it.
			TestGame.vRun("pause true");
			float fTime = poMusic.time;
			TestGame.vRun("frames 30");
			Assert.True(AudioListener.pause);
			Assert.Equal(fTime, poMusic.time);
			TestGame.vRun("pause false", "frames 5");
			Assert.False(AudioListener.pause);
			Assert.True(poMusic.time > fTime);
			Assert.Equal(0, Engine.s_nExceptionCount);
		}

		[Fact]
		public void AnimationEventsAndTheMobCallForTheirSounds()
		{
			TestGame.vStartFresh(200);
			string szOut = szRunFromMenu(0, false);
			ChaseManager poMob = ChaseManager.poGetInstance();
			AudioSource poLoop = poMob.audio;
			AudioSource poVoice = poMob.m_SoundSources[0].m_AudioSource;
			Assert.Equal("MobLoop", poLoop.clip.name);
			Assert.True(poLoop.isPlaying && poLoop.loop);

			// The mob's sound follows the distance his health keeps it at: at full health it glides down slowly to the
			// far, quiet volume; hurt, it glides quickly up to the near one; both voices share it.
			int nFar = (int)LeVamp.poGetHealth().fGetMaxHealth();
			float fStart = poLoop.volume;
			vHoldHealth(nFar, 60);
			Assert.InRange(poLoop.volume, poMob.m_SoundCrowdStateVolumes[nFar] + 0.01f, fStart - 0.01f);
			vHoldHealth(1, 35);
			Assert.Equal(poMob.m_SoundCrowdStateVolumes[1], poLoop.volume, 3);
			Assert.Equal(poLoop.volume, poVoice.volume, 3);

			// Animation events: the boulders' assembly calls for its three stacking sounds, in order, on the boulder.
			szOut += TestGame.szOutput(() => vKeepAlive(900));
			List<string> listStack = alistPlayed(szOut, "PumpkinStack\\d");
			Assert.True(listStack.Count >= 3);
			Assert.Equal(new List<string> { "PumpkinStack1 CliffBoulder", "PumpkinStack2 CliffBoulder", "PumpkinStack3 CliffBoulder" }, listStack.GetRange(0, 3));
			Assert.Equal(0, Engine.s_nExceptionCount);
		}
	}
}
