// Stand-in for Unity 4's legacy animation: Animation, AnimationState, AnimationClip, AnimationCurve, Keyframe, WrapMode and
// PlayMode. Playing states advance in time, fade their weights and end by their wrap mode; curves drive the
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
		PingPong = 4,
		ClampForever = 8,
	}

	public enum PlayMode
	{
		StopSameLayer = 0,
		StopAll = 4,
	}

	public struct Keyframe
	{
		private float m_fTime;
		private float m_fValue;
		private float m_fInTangent;
		private float m_fOutTangent;

		public Keyframe(float fTime, float fValue)
		{
			m_fTime = fTime;
			m_fValue = fValue;
			m_fInTangent = 0f;
			m_fOutTangent = 0f;
		}

		public Keyframe(float fTime, float fValue, float fInTangent, float fOutTangent)
		{
			m_fTime = fTime;
			m_fValue = fValue;
			m_fInTangent = fInTangent;
			m_fOutTangent = fOutTangent;
		}

		public float time { get { return m_fTime; } set { m_fTime = value; } }
		public float value { get { return m_fValue; } set { m_fValue = value; } }
		public float inTangent { get { return m_fInTangent; } set { m_fInTangent = value; } }
		public float outTangent { get { return m_fOutTangent; } set { m_fOutTangent = value; } }
	}

	[Serializable]
	public class AnimationCurve
	{
		[SerializeField] private Keyframe[] m_aoKeys;

		public AnimationCurve(params Keyframe[] aoKeys)
		{
			keys = aoKeys;
		}

		public AnimationCurve()
		{
			m_aoKeys = new Keyframe[0];
		}

		// A copy of the keys, sorted by time.
		public Keyframe[] keys
		{
			get { return (Keyframe[])m_aoKeys.Clone(); }
			set
			{
				m_aoKeys = value == null ? new Keyframe[0] : (Keyframe[])value.Clone();
				Array.Sort(m_aoKeys, (oA, oB) => oA.time.CompareTo(oB.time));
			}
		}

		public int length { get { return m_aoKeys.Length; } }

		public static AnimationCurve Linear(float fTimeStart, float fValueStart, float fTimeEnd, float fValueEnd)
		{
			float fSlope = fTimeEnd != fTimeStart ? (fValueEnd - fValueStart) / (fTimeEnd - fTimeStart) : 0f;
			return new AnimationCurve(new Keyframe(fTimeStart, fValueStart, 0f, fSlope), new Keyframe(fTimeEnd, fValueEnd, fSlope, 0f));
		}

		// Hermite interpolation between the two keys around fTime (a straight line when the tangents are the slope),
		// held at the first and last values outside them.
		public float Evaluate(float fTime)
		{
			int nCount = m_aoKeys.Length;
			if (nCount == 0)
			{
				return 0f;
			}
			if (fTime <= m_aoKeys[0].time)
			{
				return m_aoKeys[0].value;
			}
			if (fTime >= m_aoKeys[nCount - 1].time)
			{
				return m_aoKeys[nCount - 1].value;
			}
			int nNext = 1;
			while (m_aoKeys[nNext].time < fTime)
			{
				nNext++;
			}
			Keyframe oA = m_aoKeys[nNext - 1];
			Keyframe oB = m_aoKeys[nNext];
			float fSpan = oB.time - oA.time;
			if (fSpan <= 0f || float.IsInfinity(oA.outTangent) || float.IsInfinity(oB.inTangent))
			{
				return oA.value;
			}
			float fS = (fTime - oA.time) / fSpan;
			float fS2 = fS * fS;
			float fS3 = fS2 * fS;
			return (2f * fS3 - 3f * fS2 + 1f) * oA.value + (fS3 - 2f * fS2 + fS) * oA.outTangent * fSpan + (-2f * fS3 + 3f * fS2) * oB.value + (fS3 - fS2) * oB.inTangent * fSpan;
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
			if (poCurve.length > 0)
			{
				m_fLength = Math.Max(m_fLength, poCurve.keys[poCurve.length - 1].time);
			}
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
					vecPosition["xyz".IndexOf(szProperty[szProperty.Length - 1])] = m_aoCurves[i].Evaluate(fTime);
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
		private int m_nLayer;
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
		public float weight { get { return m_fWeight; } set { m_fWeight = value; m_fFadeRate = 0f; } }
		public int layer { get { return m_nLayer; } set { m_nLayer = value; } }

		internal void vPlay()
		{
			m_bEnabled = true;
			weight = 1f;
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
				weight = fTarget;
				if (fTarget <= 0f)
				{
					vStop();
				}
				return;
			}
			m_fTargetWeight = fTarget;
			m_fFadeRate = 1f / fLength;
		}

		// One frame: time by dt * speed, ended by the wrap mode (Once/Default stop and rewind, Loop wraps, PingPong runs
		// on, ClampForever holds at the end still playing), and the weight fade.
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
				case WrapMode.PingPong:
					m_fTime = fLength > 0f ? fRepeat(m_fTime, fLength * 2f) : 0f;
					break;
				case WrapMode.ClampForever:
					m_fTime = Math.Max(0f, Math.Min(m_fTime, fLength));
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
			RemoveClip(szNewName);
			m_aoClips.Add(poClip);
			m_aszClipNames.Add(szNewName);
		}

		public void RemoveClip(string szName)
		{
			int nIndex = m_aszClipNames.IndexOf(szName);
			if (nIndex >= 0)
			{
				m_aoClips.RemoveAt(nIndex);
				m_aszClipNames.RemoveAt(nIndex);
			}
			m_aoStates.RemoveAll(oState => oState.name == szName);
		}

		public AnimationClip GetClip(string szName)
		{
			int nIndex = m_aszClipNames.IndexOf(szName);
			return nIndex >= 0 ? m_aoClips[nIndex] : null;
		}

		public int GetClipCount()
		{
			return m_aoClips.Count;
		}

		public bool Play()
		{
			return Play(PlayMode.StopSameLayer);
		}

		public bool Play(PlayMode eMode)
		{
			if (m_Clip == null)
			{
				return false;
			}
			if (GetClip(m_Clip.name) == null)
			{
				AddClip(m_Clip, m_Clip.name);
			}
			return Play(m_Clip.name, eMode);
		}

		// Stops the other states of the layer (or all) and plays this one; a state already playing is not rewound.
		public bool Play(string szName, PlayMode eMode = PlayMode.StopSameLayer)
		{
			AnimationState poState = this[szName];
			if (!poState)
			{
				return false;
			}
			foreach (AnimationState oState in m_aoStates)
			{
				if (oState != poState && (eMode == PlayMode.StopAll || oState.layer == poState.layer))
				{
					oState.vStop();
				}
			}
			poState.vPlay();
			return true;
		}

		// Fades this state in and the others of the layer (or all) out over fFadeLength seconds.
		public void CrossFade(string szName, float fFadeLength = 0.3f, PlayMode eMode = PlayMode.StopSameLayer)
		{
			AnimationState poState = this[szName];
			if (!poState)
			{
				return;
			}
			foreach (AnimationState oState in m_aoStates)
			{
				if (oState != poState && oState.enabled && (eMode == PlayMode.StopAll || oState.layer == poState.layer))
				{
					oState.vFade(0f, fFadeLength);
				}
			}
			poState.enabled = true;
			poState.vFade(1f, fFadeLength);
		}

		// Fades this state's weight to fTargetWeight without touching the others.
		public void Blend(string szName, float fTargetWeight = 1f, float fFadeLength = 0.3f)
		{
			AnimationState poState = this[szName];
			if (!poState)
			{
				return;
			}
			poState.enabled = true;
			poState.vFade(fTargetWeight, fFadeLength);
		}

		// Stops and rewinds every state.
		public void Stop()
		{
			foreach (AnimationState oState in m_aoStates)
			{
				oState.vStop();
			}
		}

		public void Stop(string szName)
		{
			AnimationState poState = this[szName];
			if (poState)
			{
				poState.vStop();
			}
		}

		public void Rewind()
		{
			foreach (AnimationState oState in m_aoStates)
			{
				oState.time = 0f;
			}
		}

		public void Rewind(string szName)
		{
			AnimationState poState = this[szName];
			if (poState)
			{
				poState.time = 0f;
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
