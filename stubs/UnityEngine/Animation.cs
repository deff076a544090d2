// Stand-in for Unity 4's legacy animation: Animation, AnimationState, AnimationClip, AnimationCurve (straight lines) and
// WrapMode. Playing states advance in time, fade their weights and end by their wrap mode; curves drive the
// localPosition.x/y/z they name when the Animation is sampled (Sample).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Loop = 2,
	}

	// A straight line between two keys, held at the first and last values outside them.
	[Serializable]
	public class AnimationCurve
	{
		[SerializeField] private float m_fTimeStart;
		[SerializeField] private float m_fValueStart;
		[SerializeField] private float m_fTimeEnd;
		[SerializeField] private float m_fValueEnd;

		public static AnimationCurve Linear(float fTimeStart, float fValueStart, float fTimeEnd, float fValueEnd)
		{
			AnimationCurve poCurve = new AnimationCurve();
			bool bSwap = fTimeEnd < fTimeStart;
			poCurve.m_fTimeStart = bSwap ? fTimeEnd : fTimeStart;
			poCurve.m_fValueStart = bSwap ? fValueEnd : fValueStart;
			poCurve.m_fTimeEnd = bSwap ? fTimeStart : fTimeEnd;
			poCurve.m_fValueEnd = bSwap ? fValueStart : fValueEnd;
			return poCurve;
		}

		internal float fEndTime { get { return m_fTimeEnd; } }

		internal float fEvaluate(float fTime)
		{
			if (fTime <= m_fTimeStart)
			{
				return m_fValueStart;
			}
			if (fTime >= m_fTimeEnd)
			{
				return m_fValueEnd;
			}
			return m_fValueStart + (m_fValueEnd - m_fValueStart) * (fTime - m_fTimeStart) / (m_fTimeEnd - m_fTimeStart);
		}
	}

	public class AnimationClip : Object
	{
		[SerializeField] private float m_fLength;
		[SerializeField] private float m_fFrameRate = 60f;
		[SerializeField] private WrapMode m_eWrapMode = WrapMode.Default;
		[SerializeField] private List<AnimationCurve> m_aoCurves = new List<AnimationCurve>();
		[SerializeField] private List<string> m_aszCurvePaths = new List<string>();
		[SerializeField] private List<string> m_aszCurveProperties = new List<string>();

		public AnimationClip()
		{
		}

		// For the host: a clip of the given length in seconds, at 30 frames a second like the game's imported clips.
		public AnimationClip(string szName, float fLength)
		{
			name = szName;
			m_fLength = fLength;
			m_fFrameRate = 30f;
		}

		public float length { get { return m_fLength; } }
		public float frameRate { get { return m_fFrameRate; } set { m_fFrameRate = value; } }
		public WrapMode wrapMode { get { return m_eWrapMode; } set { m_eWrapMode = value; } }

		// The curve is kept and lengthens the clip to its last key; only localPosition.x/y/z curves drive something.
		public void SetCurve(string szRelativePath, Type poType, string szPropertyName, AnimationCurve poCurve)
		{
			if (poCurve == null)
			{
				return;
			}
			m_aoCurves.Add(poCurve);
			m_aszCurvePaths.Add(szRelativePath);
			m_aszCurveProperties.Add(szPropertyName);
			m_fLength = Math.Max(m_fLength, poCurve.fEndTime);
		}

		internal void vSample(Transform poRoot, float fTime)
		{
			for (int i = 0; i < m_aoCurves.Count; i++)
			{
				Transform poTarget = m_aszCurvePaths[i].Length == 0 ? poRoot : poRoot.Find(m_aszCurvePaths[i]);
				string szProperty = m_aszCurveProperties[i];
				if (poTarget != null && szProperty.StartsWith("localPosition."))
				{
					Vector3 vecPosition = poTarget.localPosition;
					vecPosition["xyz".IndexOf(szProperty[szProperty.Length - 1])] = m_aoCurves[i].fEvaluate(fTime);
					poTarget.localPosition = vecPosition;
				}
			}
		}
	}

	public class AnimationState
	{
		private Animation m_Animation;
		private AnimationClip m_Clip;
		private string m_szName;
		private float m_fTime;
		private float m_fSpeed = 1f;
		private WrapMode m_eWrapMode;
		private bool m_bEnabled;
		private float m_fWeight;
		private float m_fTargetWeight;
		private float m_fFadeRate;

		internal AnimationState(Animation poAnimation, AnimationClip poClip, string szName)
		{
			m_Animation = poAnimation;
			m_Clip = poClip;
			m_szName = szName;
			m_eWrapMode = poClip.wrapMode != WrapMode.Default ? poClip.wrapMode : poAnimation.wrapMode;
		}

		public static implicit operator bool(AnimationState poState)
		{
			return !ReferenceEquals(poState, null);
		}

		// Reference comparison (without these, == would compare the bool conversions).
		public static bool operator ==(AnimationState poA, AnimationState poB)
		{
			return ReferenceEquals(poA, poB);
		}

		public static bool operator !=(AnimationState poA, AnimationState poB)
		{
			return !ReferenceEquals(poA, poB);
		}

		public override bool Equals(object poOther)
		{
			return ReferenceEquals(this, poOther);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public string name { get { return m_szName; } set { m_szName = value; } }
		public AnimationClip clip { get { return m_Clip; } }
		public float length { get { return m_Clip.length; } }
		public float time { get { return m_fTime; } set { m_fTime = value; } }
		public float normalizedTime { get { return length > 0f ? m_fTime / length : 0f; } set { m_fTime = value * length; } }
		public float speed { get { return m_fSpeed; } set { m_fSpeed = value; } }
		public float normalizedSpeed { get { return length > 0f ? m_fSpeed / length : 0f; } set { m_fSpeed = value * length; } }
		public WrapMode wrapMode { get { return m_eWrapMode; } set { m_eWrapMode = value; } }
		// A state plays while enabled.
		public bool enabled { get { return m_bEnabled; } set { m_bEnabled = value; } }
		internal void vPlay()
		{
			m_bEnabled = true;
			m_fWeight = 1f;
			m_fFadeRate = 0f;
		}

		internal void vStop()
		{
			m_bEnabled = false;
			m_fTime = 0f;
			m_fWeight = 0f;
			m_fFadeRate = 0f;
		}

		// Moves the weight to fTarget over fLength seconds; a state faded out to 0 stops.
		internal void vFade(float fTarget, float fLength)
		{
			if (fLength <= 0f)
			{
				m_fWeight = fTarget;
				m_fFadeRate = 0f;
				if (fTarget <= 0f)
				{
					vStop();
				}
				return;
			}
			m_fTargetWeight = fTarget;
			m_fFadeRate = 1f / fLength;
		}

		// One frame: time by dt * speed, ended by the wrap mode (Once/Default stop and rewind, Loop wraps), and the
		// weight fade.
		internal void vStep(float fDeltaTime)
		{
			if (m_fFadeRate > 0f)
			{
				float fStep = m_fFadeRate * fDeltaTime;
				m_fWeight = m_fWeight < m_fTargetWeight ? Math.Min(m_fWeight + fStep, m_fTargetWeight) : Math.Max(m_fWeight - fStep, m_fTargetWeight);
				if (m_fWeight == m_fTargetWeight)
				{
					m_fFadeRate = 0f;
					if (m_fTargetWeight <= 0f)
					{
						vStop();
						return;
					}
				}
			}
			m_fTime += fDeltaTime * m_fSpeed;
			float fLength = length;
			WrapMode eMode = m_eWrapMode != WrapMode.Default ? m_eWrapMode : m_Animation.wrapMode;
			switch (eMode)
			{
				case WrapMode.Loop:
					m_fTime = fLength > 0f ? fRepeat(m_fTime, fLength) : 0f;
					break;
				default:
					if ((m_fSpeed >= 0f && m_fTime >= fLength) || (m_fSpeed < 0f && m_fTime <= 0f))
					{
						vStop();
					}
					break;
			}
		}

		private static float fRepeat(float fValue, float fLength)
		{
			return fValue - (float)Math.Floor(fValue / fLength) * fLength;
		}
	}

	public class Animation : Behaviour, IEnumerable
	{
		[SerializeField] private AnimationClip m_Clip;
		[SerializeField] private List<AnimationClip> m_aoClips = new List<AnimationClip>();
		[SerializeField] private List<string> m_aszClipNames = new List<string>();
		[SerializeField] private bool m_bPlayAutomatically = true;
		[SerializeField] private WrapMode m_eWrapMode = WrapMode.Default;

		private List<AnimationState> m_aoStates = new List<AnimationState>();

		// The default clip, played by Play() and on enable when playAutomatically.
		public AnimationClip clip { get { return m_Clip; } set { m_Clip = value; } }
		public bool playAutomatically { get { return m_bPlayAutomatically; } set { m_bPlayAutomatically = value; } }

		// Also given to every state, as in Unity.
		public WrapMode wrapMode
		{
			get { return m_eWrapMode; }
			set
			{
				m_eWrapMode = value;
				foreach (AnimationState oState in aoGetStates())
				{
					oState.wrapMode = value;
				}
			}
		}

		public bool isPlaying
		{
			get
			{
				foreach (AnimationState oState in m_aoStates)
				{
					if (oState.enabled)
					{
						return true;
					}
				}
				return false;
			}
		}

		// The state of the clip added under szName, or null when there is none.
		public AnimationState this[string szName]
		{
			get
			{
				foreach (AnimationState oState in m_aoStates)
				{
					if (oState.name == szName)
					{
						return oState;
					}
				}
				int nIndex = m_aszClipNames.IndexOf(szName);
				if (nIndex < 0 || m_aoClips[nIndex] == null)
				{
					return null;
				}
				AnimationState oNew = new AnimationState(this, m_aoClips[nIndex], szName);
				m_aoStates.Add(oNew);
				return oNew;
			}
		}

		public void AddClip(AnimationClip poClip, string szNewName)
		{
			if (poClip == null)
			{
				return;
			}
			int nIndex = m_aszClipNames.IndexOf(szNewName);
			if (nIndex >= 0)
			{
				m_aoClips.RemoveAt(nIndex);
				m_aszClipNames.RemoveAt(nIndex);
			}
			m_aoStates.RemoveAll(oState => oState.name == szNewName);
			m_aoClips.Add(poClip);
			m_aszClipNames.Add(szNewName);
		}

		public AnimationClip GetClip(string szName)
		{
			int nIndex = m_aszClipNames.IndexOf(szName);
			return nIndex >= 0 ? m_aoClips[nIndex] : null;
		}

		public bool Play()
		{
			if (m_Clip == null)
			{
				return false;
			}
			if (GetClip(m_Clip.name) == null)
			{
				AddClip(m_Clip, m_Clip.name);
			}
			return Play(m_Clip.name);
		}

		// Stops the other states and plays this one; a state already playing is not rewound.
		public bool Play(string szName)
		{
			AnimationState poState = this[szName];
			if (!poState)
			{
				return false;
			}
			foreach (AnimationState oState in m_aoStates)
			{
				if (oState != poState)
				{
					oState.vStop();
				}
			}
			poState.vPlay();
			return true;
		}

		// Fades this state in and the others out over fFadeLength seconds.
		public void CrossFade(string szName, float fFadeLength = 0.3f)
		{
			AnimationState poState = this[szName];
			if (!poState)
			{
				return;
			}
			foreach (AnimationState oState in m_aoStates)
			{
				if (oState != poState && oState.enabled)
				{
					oState.vFade(0f, fFadeLength);
				}
			}
			poState.enabled = true;
			poState.vFade(1f, fFadeLength);
		}

		// Stops and rewinds every state.
		public void Stop()
		{
			foreach (AnimationState oState in m_aoStates)
			{
				oState.vStop();
			}
		}

		public bool IsPlaying(string szName)
		{
			AnimationState poState = this[szName];
			return poState && poState.enabled;
		}

		// Applies the playing states' localPosition curves at their time to this object (path "") or the child on the path.
		public void Sample()
		{
			foreach (AnimationState oState in m_aoStates)
			{
				if (oState.enabled)
				{
					oState.clip.vSample(transform, oState.time);
				}
			}
		}

		public IEnumerator GetEnumerator()
		{
			return aoGetStates().GetEnumerator();
		}

		// Every clip's state, created as needed.
		private List<AnimationState> aoGetStates()
		{
			foreach (string szName in m_aszClipNames.ToArray())
			{
				AnimationState poState = this[szName];
			}
			return new List<AnimationState>(m_aoStates);
		}

		private void OnEnable()
		{
			if (m_bPlayAutomatically && m_Clip != null)
			{
				Play();
			}
		}

		// Called by the engine once a frame: every enabled Animation on an active object advances its playing states.
		internal static void vStepAll(float fDeltaTime)
		{
			foreach (Animation oAnimation in Engine.ListActive<Animation>())
			{
				if (!oAnimation.enabled)
				{
					continue;
				}
				foreach (AnimationState oState in oAnimation.m_aoStates.ToArray())
				{
					if (oState.enabled)
					{
						oState.vStep(fDeltaTime);
					}
				}
			}
		}
	}
}
