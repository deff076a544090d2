/*
 * Fires configured actions (one-shot audio, messages to a listener or to this GameObject, variant
 * activation and visual effects) when a legacy Animation component's playhead crosses a chosen
 * frame of a clip. Each Update walks m_Events and lets each entry's bUpdate compare its clip's
 * current time with the time seen on the previous frame. Entries that crossed their frame go
 * through vFireEvent, which picks one handler per EAnimationEvent value. The Animation is located
 * in Awake, and while an explicit child path is still unmatched, a coroutine started in OnEnable
 * retries the lookup every frame.
 */
using UnityEngine;
using System.Collections;

public class AnimationEventList : MonoBehaviour
{
	/// <summary>
	/// Path relative to this transform that is searched for the Animation component; an empty
	/// string skips the path lookup and uses only the fallbacks.
	/// </summary>
	public string m_AnimationComponentPath;
	public AnimationEvent[] m_Events;
	
	private Transform m_Transform;
	private Animation m_Animation;
	private AudioSource m_AudioSource;
	/// <summary>
	/// Set only when m_AnimationComponentPath resolves to a child with an Animation; the fallbacks
	/// leave it false, so vGetReady keeps retrying the path even after a fallback was found.
	/// </summary>
	private bool m_FoundAnimationComponentPath;
	private bool m_FirstFrameOfNewClip = true;
	/// <summary>
	/// When non-null, only events whose m_AnimationClip is this clip are checked; when null, every
	/// event is checked.
	/// </summary>
	private AnimationClip m_PrimaryAnimationClip;
	/// <summary>
	/// When set, every SendMessage-type event calls this listener instead of Unity's SendMessage on
	/// this GameObject.
	/// </summary>
	private ICallbackListener m_Listener;
	
	public void
	vSetListener(ICallbackListener poListener)
	{
		m_Listener = poListener;
	}
	
	public void
	vSetPrimaryAnimationClip(AnimationClip poAnimationClip)
	{		
		// Setting the same clip again runs vReset, which clears every event's timing, so events at
		// frames already passed can fire again when the clip replays.
		if (m_PrimaryAnimationClip != null && m_PrimaryAnimationClip == poAnimationClip)
		{
			vReset();
		}
		
		m_PrimaryAnimationClip = poAnimationClip;
		m_FirstFrameOfNewClip = true;
	}	
	public AnimationClip
	poGetPrimaryAnimationClip()
	{
		return m_PrimaryAnimationClip;
	}	
	
	void
	Awake()
	{
		vFindAnimationComponent();
		
		// The legacy audio shortcut gives this GameObject's AudioSource; without one,
		// m_AudioSource is null and Audio events do nothing.
		m_AudioSource = audio;
	}
	
	void
	OnEnable()
	{
		// Clears the primary clip filter and all per-event timing, so a re-enabled component
		// starts fresh.
		vReset();

		StartCoroutine(vGetReady());
	}
	
	void
	OnDisable()
	{
		if (m_Animation != null)
		{
			m_Animation.Stop();
		}
	}
	
	public void 
	vReset()
	{
		m_PrimaryAnimationClip = null;
		foreach (AnimationEvent oEvent in m_Events)
		{
			oEvent.vReset();
		}
	}
	
	IEnumerator 
	vGetReady()
	{
		// Ends only once the path lookup succeeds; with an empty or unmatched path it keeps
		// calling vFindAnimationComponent once per frame while the coroutine runs.
		while (!m_FoundAnimationComponentPath)
		{
			vFindAnimationComponent();
			
			yield return true;
		}
        yield return true;
	}
	
	void
	vFindAnimationComponent()
	{
		if (m_Transform == null)
		{
			m_Transform = transform;
		}
		if (m_FoundAnimationComponentPath)
		{
			return;
		}
		
		if (m_AnimationComponentPath.Length > 0)
		{
			Transform oTransform = m_Transform.FindChild(m_AnimationComponentPath);
			if (oTransform)
			{
				Animation oAnimation = oTransform.GetComponent<Animation>();
				if (oAnimation)
				{
					m_FoundAnimationComponentPath = true;
					m_Animation = oAnimation;
				}
			}
		}

		// If the path gave nothing, fall back to an Animation on this GameObject, then the first
		// one GetComponentInChildren finds; a later path match still replaces this fallback.
		if (!m_Animation)
		{
			m_Animation = animation;

			if (!m_Animation)
			{
				m_Animation = gameObject.GetComponentInChildren<Animation>();
			}
		}
	}
	
	void
	Update()
	{
		// After a new primary clip is set, the first Update only clears the flag and checks no
		// events.
		if (m_PrimaryAnimationClip && m_FirstFrameOfNewClip)
		{
			m_FirstFrameOfNewClip = false;			
			return;
		}
		foreach (AnimationEvent oEvent in m_Events)
		{
			if (m_PrimaryAnimationClip && m_PrimaryAnimationClip != oEvent.m_AnimationClip) continue;
			
			// Skipped events keep their old m_LastTime, because bUpdate is what records each
			// frame's time.
			if (!oEvent.bUpdate(m_Animation)) continue;
			
			vFireEvent(oEvent);
		}
	}
	
	void
	vFireEvent(AnimationEvent poEvent)
	{
		if (poEvent == null) return;
		
		switch (poEvent.m_Event)
		{
		case EAnimationEvent.Audio:
			vAnimEvent_Audio(poEvent);
			break;
			
		case EAnimationEvent.SendMessage:
			vAnimEvent_SendMessage(poEvent);
			break;
			
		case EAnimationEvent.SendMessageFloat:
			vAnimEvent_SendMessageFloat(poEvent);
			break;
			
		case EAnimationEvent.SendMessageInt:
			vAnimEvent_SendMessageInt(poEvent);
			break;
			
		case EAnimationEvent.SendMessageObject:
			vAnimEvent_SendMessageObject(poEvent);
			break;
			
		case EAnimationEvent.SendMessageString:
			vAnimEvent_SendMessageString(poEvent);
			break;
			
		case EAnimationEvent.Variant:
			vAnimEvent_Variant(poEvent);
			break;
			
		case EAnimationEvent.VFX:
			vAnimEvent_VFXAtPosition(poEvent);
			break;
		case EAnimationEvent.VFXAttach:
			vAnimEvent_VFXAttach(poEvent);
			break;
		}
	}
	
	void
	vAnimEvent_Audio(AnimationEvent poEvent)
	{
		if (poEvent == null) return;
		
		if (m_AudioSource && poEvent.m_AudioClip)
		{
			m_AudioSource.PlayOneShot(poEvent.m_AudioClip);
		}
	}
	
	void
	vAnimEvent_SendMessage(AnimationEvent poEvent)
	{
		// m_Data[0] is the method name for SendMessage, or the first argument given to the
		// listener.
		if (poEvent == null || poEvent.m_Data.Length < 1) return;
		
		if (m_Listener != null)
		{
			m_Listener.vCallback(poEvent.m_Data[0]);
		}
		else
		{
			SendMessage(poEvent.m_Data[0]);
		}
	}
	
	void
	vAnimEvent_SendMessageFloat(AnimationEvent poEvent)
	{
		if (poEvent == null || poEvent.m_Data.Length < 2) return;
		
		float fFloat;		
		// m_Data[1] is parsed with the current culture; text that does not parse drops the event
		// silently.
		if (!float.TryParse(poEvent.m_Data[1], out fFloat))
		{
			return;
		}

		if (m_Listener != null)
		{
			m_Listener.vCallback(poEvent.m_Data[0], fFloat);
		}
		else
		{
			SendMessage(poEvent.m_Data[0], fFloat);
		}
	}
	
	void 
	vAnimEvent_SendMessageInt(AnimationEvent poEvent)
	{
		if (poEvent == null || poEvent.m_Data.Length < 2) return;
				
		int nInt;		
		if (!int.TryParse(poEvent.m_Data[1], out nInt))
		{
			return;
		}

		if (m_Listener != null)
		{
			m_Listener.vCallback(poEvent.m_Data[0], nInt);
		}
		else
		{
			SendMessage(poEvent.m_Data[0], nInt);
		}
	}
	
	void
	vAnimEvent_SendMessageObject(AnimationEvent poEvent)
	{
		// Needs only m_Data[0]; m_Object is passed as it is and may be null.
		if (poEvent == null || poEvent.m_Data.Length <= 0) return;
		
		if (m_Listener != null)
		{
			m_Listener.vCallback(poEvent.m_Data[0], poEvent.m_Object);
		}
		else
		{
			SendMessage(poEvent.m_Data[0], poEvent.m_Object);
		}
	}
	
	void 
	vAnimEvent_SendMessageString(AnimationEvent poEvent)
	{
		if (poEvent == null || poEvent.m_Data.Length < 2) return;

		if (m_Listener != null)
		{
			m_Listener.vCallback(poEvent.m_Data[0], poEvent.m_Data[1]);
		}
		else
		{
			SendMessage(poEvent.m_Data[0], poEvent.m_Data[1]);
		}
	}
	
	/// <summary>
	/// Unity serializes enum fields as their int value, so inserting a value before the existing
	/// ones would shift what saved events refer to.
	/// </summary>
	public enum EAnimationEvent
	{
		None,
		Audio,
		SendMessage,
		SendMessageFloat,
		SendMessageInt,
		SendMessageObject,
		SendMessageString,
		VFX,
		Variant,
		VFXAttach,
	}
	
	void
	vAnimEvent_Variant(AnimationEvent poEvent)
	{
		if (poEvent == null) return;
		
		// Every entry in m_Data is a variant name looked up on this GameObject; names that return
		// no variant are skipped.
		int nVariantCount = poEvent.m_Data.Length;
		for (int nVar = 0; nVar < nVariantCount; ++nVar)
		{
			Variant poVariant = VariantList.poGetVariant(gameObject, poEvent.m_Data[nVar]);
			if (poVariant != null)
			{
				poVariant.vActivate();
			}
		}
	}

	void
	vAnimEvent_VFXAtPosition(AnimationEvent poEvent)
	{
		if (poEvent == null || !poEvent.m_Object) return;
		
		Transform poTransform = m_Transform;
		
		// m_Data[0], when given, names a part whose bone transform replaces this object's
		// transform as the effect's position.
		if (poEvent.m_Data.Length >= 1)
		{
			poTransform = AnimationFunctions.poGetBoneTransformForPart(m_Transform, poEvent.m_Data[0]);
		}
				
		VFXManager.poPlayAtPosition(poEvent.m_Object, poTransform);
	}
	
	void
	vAnimEvent_VFXAttach(AnimationEvent poEvent)
	{		
		if (poEvent == null || !poEvent.m_Object) return;
		
		Transform poTransform = m_Transform;
		
		if (poEvent.m_Data.Length >= 1)
		{
			poTransform = AnimationFunctions.poGetBoneTransformForPart(m_Transform, poEvent.m_Data[0]);
		}
				
		VFXManager.poPlayAttached(poEvent.m_Object, poTransform, true);
	}
	
	[System.Serializable]
	public class AnimationEvent
	{
		public AnimationClip m_AnimationClip;
		public int m_Frame;
		public EAnimationEvent m_Event;
		public string[] m_Data;
		public Object m_Object;
		public AudioClip m_AudioClip;

		/// <summary>
		/// Starting at -1 lets an event at frame 0 fire: fLast -1 &lt; fEventTime 0 and fTime 0
		/// &gt;= 0.
		/// </summary>
		private float m_LastTime = -1.0f;
		private bool m_WasPlaying = false;

		public void
		vReset()
		{
			m_WasPlaying = false;
			m_LastTime = -1.0f;
		}

		public bool
		bUpdate(Animation poAnimation)
		{
			// Any missing input clears the timing state and reports no crossing.
			if (!poAnimation || 
				m_Event == EAnimationEvent.None ||
				!m_AnimationClip)
			{
				vReset();
				return false;
			}
			
			bool bIsPlaying = poAnimation.IsPlaying(m_AnimationClip.name);

			// If the clip was playing last frame but has now stopped, one more pass still runs, so
			// a crossing during the final frame is caught.
			if (!m_WasPlaying && !bIsPlaying)
			{
				vReset();
				return false;
			}

			AnimationState poState = poAnimation[m_AnimationClip.name];
			if (!poState)
			{
				vReset();
				return false;
			}

			// Only Default, Loop and Once are tracked; any other wrap mode resets the state and
			// never fires.
			switch (poState.wrapMode)
			{
			case WrapMode.Default:			break;
			case WrapMode.Loop:				break;
			case WrapMode.Once:				break;
			default:
				vReset();
				return false;
			}
			
			float fTime = AnimationFunctions.fGetTime(poState);
			// A Once clip that was playing and now reads time 0 is treated as having reached its
			// end, so events between the last sampled time and the clip length still fire.
			if (poState.wrapMode == WrapMode.Once && m_WasPlaying && fTime == 0.0f)
			{
				fTime = poState.length;
			}
			
			// Converts the frame to seconds, capped at the clip length: frame 15 at 30 fps gives
			// 0.5 s, and a frame past the end fires at the end.
			float fEventTime = Mathf.Min(m_Frame / m_AnimationClip.frameRate, poState.length);
			
			float fLast = m_LastTime;
			m_LastTime = fTime;
			// Stays true only while the clip plays with a positive time.
			m_WasPlaying = bIsPlaying && fTime > 0.0f;
			
			// Forward crossing: last 0.4 s, now 0.55 s, event at 0.5 s, so the event fires.
			if (fLast < fEventTime && fTime >= fEventTime)
			{
				return true;
			}
			// Time went backwards on a Loop clip. Event at 0.9 s with last 0.8 s and now 0.1 s
			// fires by the first test; event at 0.05 s with last 0.95 s and now 0.1 s fires by the
			// second.
			if (poState.wrapMode == WrapMode.Loop && fTime < fLast)
			{
				if (fLast < fEventTime) return true;
				if (fLast > fEventTime && fTime >= fEventTime) return true;
			}
			return false;
		}
	}
}
