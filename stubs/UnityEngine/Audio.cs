// Stand-in for Unity 4's UnityEngine.AudioSource, AudioClip and AudioListener: playback is a clock per source (no sound
// device); a playing source advances by real time * pitch and ends at its clip's length unless it loops.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		[SerializeField] private float m_fLength;

		// For the host: a clip of the given length in seconds.
		public AudioClip(string szName, float fLength)
		{
			name = szName;
			m_fLength = fLength;
		}

		public float length { get { return m_fLength; } }
	}

	public class AudioListener : Behaviour
	{
		private static bool s_bPause;
		private static float s_fVolume = 1f;

		// While paused, sources stand still.
		public static bool pause { get { return s_bPause; } set { s_bPause = value; } }
		public static float volume { get { return s_fVolume; } set { s_fVolume = value; } }

		internal static void vReset()
		{
			s_bPause = false;
			s_fVolume = 1f;
		}
	}

	public class AudioSource : Behaviour
	{
		[SerializeField] private AudioClip m_Clip;
		[SerializeField] private float m_fVolume = 1f;
		[SerializeField] private float m_fPitch = 1f;
		[SerializeField] private float m_fPan;
		[SerializeField] private bool m_bMute;
		[SerializeField] private bool m_bLoop;
		[SerializeField] private bool m_bPlayOnAwake = true;

		private bool m_bPlaying;
		private float m_fTime;
		private float m_fDelay;
		// Seconds of clip left for each one-shot still sounding.
		private List<float> m_afOneShotsLeft = new List<float>();

		public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
		public float volume { get { return m_fVolume; } set { m_fVolume = Math.Max(0f, Math.Min(value, 1f)); } }
		public float pitch { get { return m_fPitch; } set { m_fPitch = value; } }
		public float pan { get { return m_fPan; } set { m_fPan = Math.Max(-1f, Math.Min(value, 1f)); } }
		public bool mute { get { return m_bMute; } set { m_bMute = value; } }
		public bool loop { get { return m_bLoop; } set { m_bLoop = value; } }
		// Plays the clip when the source is enabled on an active object.
		public bool playOnAwake { get { return m_bPlayOnAwake; } set { m_bPlayOnAwake = value; } }

		// The clip playing or waiting out its delay, or a one-shot still sounding.
		public bool isPlaying { get { return m_bPlaying || m_afOneShotsLeft.Count > 0; } }

		// Playback position in the clip, in seconds.
		public float time { get { return m_fTime; } set { m_fTime = value; } }

		// Plays the clip from its start.
		public void Play()
		{
			PlayDelayed(0f);
		}

		// Unity 4's older form: the delay in samples at 44.1 kHz.
		public void Play(ulong nDelaySamples)
		{
			PlayDelayed(nDelaySamples / 44100f);
		}

		public void PlayDelayed(float fDelay)
		{
			if (m_Clip == null)
			{
				return;
			}
			m_bPlaying = true;
			m_fTime = 0f;
			m_fDelay = fDelay;
			vPrintPlay(m_Clip, m_fVolume, fDelay);
		}

		// Sounds the clip once beside the main clip, without touching it.
		public void PlayOneShot(AudioClip poClip, float fVolumeScale = 1f)
		{
			if (poClip == null)
			{
				return;
			}
			m_afOneShotsLeft.Add(poClip.length);
			vPrintPlay(poClip, m_fVolume * fVolumeScale, 0f);
		}

		// The start's output: one line per clip that a source starts, with its volume (no sound device).
		private void vPrintPlay(AudioClip poClip, float fVolume, float fDelay)
		{
			Console.WriteLine("Audio: play " + poClip.name + " on " + gameObject.name + " vol " + fVolume.ToString("0.00", CultureInfo.InvariantCulture) + (fDelay > 0f ? " after " + fDelay.ToString("0.00", CultureInfo.InvariantCulture) + " s" : "") + (m_bMute ? " muted" : ""));
		}

		// Stops the clip and the one-shots, and rewinds.
		public void Stop()
		{
			m_bPlaying = false;
			m_fTime = 0f;
			m_fDelay = 0f;
			m_afOneShotsLeft.Clear();
		}

		private void OnEnable()
		{
			if (m_bPlayOnAwake)
			{
				Play();
			}
		}

		private void OnDisable()
		{
			Stop();
		}

		private void vStep(float fRealDeltaTime)
		{
			if (AudioListener.pause)
			{
				return;
			}
			float fAdvance = fRealDeltaTime * Math.Abs(m_fPitch);
			for (int nIndex = m_afOneShotsLeft.Count - 1; nIndex >= 0; nIndex--)
			{
				m_afOneShotsLeft[nIndex] -= fAdvance;
				if (m_afOneShotsLeft[nIndex] <= 0f)
				{
					m_afOneShotsLeft.RemoveAt(nIndex);
				}
			}
			if (!m_bPlaying)
			{
				return;
			}
			if (m_fDelay > 0f)
			{
				m_fDelay -= fRealDeltaTime;
				if (m_fDelay > 0f)
				{
					return;
				}
				fAdvance = -m_fDelay * Math.Abs(m_fPitch);
				m_fDelay = 0f;
			}
			float fLength = m_Clip != null ? m_Clip.length : 0f;
			m_fTime += fAdvance;
			if (m_fTime >= fLength)
			{
				if (m_bLoop && fLength > 0f)
				{
					m_fTime %= fLength;
				}
				else
				{
					m_bPlaying = false;
					m_fTime = 0f;
				}
			}
		}

		// Called by the engine once a frame with the unscaled frame time: every enabled source on an active object.
		internal static void vStepAll(float fRealDeltaTime)
		{
			foreach (AudioSource oSource in Engine.ListActive<AudioSource>())
			{
				if (oSource.enabled)
				{
					oSource.vStep(fRealDeltaTime);
				}
			}
		}
	}
}
