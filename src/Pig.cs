using UnityEngine;
using System.Collections;

/// <summary>
/// A pig on the path (the BloodPig and GarlicPig prefabs), the owner of a PigStateMachine, started once LeVamp and the
/// session are ready. It idles until LeVamp comes within m_FleeDistanceX behind it, then flees ahead for m_FleeTime and
/// lands; a swipe flicks it along x; the Hypnosis power-up holds it (from Idle or Flee) while it lasts; LeVamp reaching
/// it eats it; with no ground under it while fleeing or flicked (its BatsCharacterMotor, when it has one) it drowns;
/// Die (a boulder) explodes it while fleeing or flicked. Each state plays the clip of its name when the pig's
/// Animation holds one; a timed state sends Done when its clip ends (or after m_StateTime without one), and after
/// Eat, Explode and Drown the pig goes back to the Recycler.
/// </summary>
[RequireComponent(typeof(PigStateMachine))]
public class Pig : MonoBehaviour, IStateMachineOwner, ITouchable
{
	public bool m_BloodPig = false;
	public float m_FleeDistanceX = 8.0f;
	public float m_FleeSpeed = 4.0f;
	public float m_FleeTime = 2.0f;
	public float m_FlickSpeed = 15.0f;
	/// <summary>
	/// LeVamp eats the pig when he is this close to it in x.
	/// </summary>
	public float m_EatDistanceX = 1.0f;
	/// <summary>
	/// Length of a timed state whose clip is missing.
	/// </summary>
	public float m_StateTime = 0.5f;
	public float m_CrossFadeTime = 0.1f;

	private Transform m_Transform;
	private PigStateMachine m_StateMachine;
	private BatsCharacterMotor m_Motor;
	private Model m_Model;
	private Animation m_Animation;
	private AnimationEventList m_AnimationEventList;
	private bool m_bStarted;
	private bool m_bHasMoved;
	private float m_fStateTime;
	private float m_fFlickDirection = 1.0f;

	public bool bIsBloodPig()
	{
		return m_BloodPig;
	}

	/// <summary>
	/// Whether the pig has left its place (fled or been flicked) since it was spawned.
	/// </summary>
	public bool bHasMoved()
	{
		return m_bHasMoved;
	}

	public EStateMachineState eGetCurrentState()
	{
		return m_StateMachine.eGetCurrentState();
	}

	public bool bProcessEvent(EStateMachineEvent eEvent)
	{
		return m_StateMachine.bProcessEvent(eEvent);
	}

	#region MonoBehaviour
	private void Awake()
	{
		m_Transform = transform;
		m_StateMachine = GetComponent<PigStateMachine>();
		m_StateMachine.vSetOwner(this, this);
		m_Motor = GetComponent<BatsCharacterMotor>();
		m_Model = GetComponent<Model>();
		m_AnimationEventList = GetComponent<AnimationEventList>();
	}

	private void OnEnable()
	{
		m_bStarted = false;
		m_bHasMoved = false;
		StartCoroutine(vGetReady());
	}

	private IEnumerator vGetReady()
	{
		while (m_Model && !m_Model.bReady())
		{
			yield return true;
		}
		if (!m_Animation)
		{
			m_Animation = GetComponentInChildren<Animation>();
		}
		while (!LeVamp.poGetInstance() || !SessionData.bGameReady())
		{
			yield return true;
		}
		m_StateMachine.vBegin();
		m_bStarted = true;
	}

	private void Update()
	{
		float fDeltaTime = Time.deltaTime;
		if (!m_bStarted || fDeltaTime <= 0.0f || !SessionData.bGameReady())
		{
			return;
		}
		m_fStateTime += fDeltaTime;

		EStateMachineState eState = m_StateMachine.eGetCurrentState();
		bool bHypnosis = PowerUpManager.bPowerUpActive(EPowerUp.Hypnosis);
		if (bHypnosis && eState != EStateMachineState.Hypnosis && m_StateMachine.bProcessEvent(EStateMachineEvent.Hypnosis))
		{
			return;
		}
		if (bVampWithin(m_EatDistanceX) && m_StateMachine.bProcessEvent(EStateMachineEvent.Eat))
		{
			return;
		}

		switch (eState)
		{
		case EStateMachineState.Idle:
			if (bVampWithin(m_FleeDistanceX))
			{
				m_StateMachine.bProcessEvent(EStateMachineEvent.Flee);
			}
			break;
		case EStateMachineState.Hypnosis:
			if (!bHypnosis)
			{
				m_StateMachine.bProcessEvent(EStateMachineEvent.Done);
			}
			break;
		case EStateMachineState.Flee:
			vMove(m_FleeSpeed * fDeltaTime, m_fStateTime >= m_FleeTime);
			break;
		case EStateMachineState.Flick:
			vMove(m_fFlickDirection * m_FlickSpeed * fDeltaTime, bStateClipDone());
			break;
		case EStateMachineState.Land:
			if (bStateClipDone())
			{
				m_StateMachine.bProcessEvent(EStateMachineEvent.Done);
			}
			break;
		case EStateMachineState.Eat:
		case EStateMachineState.Explode:
		case EStateMachineState.Drown:
			if (bStateClipDone())
			{
				Recycler.vRecycle(m_Transform);
			}
			break;
		}
	}
	#endregion

	#region IStateMachineOwner
	public void vStateInit(EStateMachineState eState)
	{
		m_fStateTime = 0.0f;
		if (eState == EStateMachineState.Flee || eState == EStateMachineState.Flick)
		{
			m_bHasMoved = true;
		}
		bool bLoop = (eState == EStateMachineState.Idle || eState == EStateMachineState.Hypnosis || eState == EStateMachineState.Flee);
		if (m_Animation)
		{
			AnimationFunctions.bPlay(m_Animation, m_Animation.GetClip(eState.ToString()), m_AnimationEventList, bLoop ? WrapMode.Loop : WrapMode.Once, m_CrossFadeTime);
		}
	}

	public void vStateExit(EStateMachineState eState)
	{
	}
	#endregion

	#region ITouchable
	public void vOnFingerEnter(RaycastHit oRaycastHit)
	{
	}

	public void vOnFingerPress(RaycastHit oRaycastHit)
	{
	}

	public void vOnFingerHold(RaycastHit oRaycastHit)
	{
	}

	public void vOnFingerRelease()
	{
	}

	/// <summary>
	/// A swipe off the pig flicks it the way the swipe went along x.
	/// </summary>
	public void vOnFingerExit(Vector2 vecNormalizedScreenPosition, Vector2 vecNormalizedScreenVelocity)
	{
		if (vecNormalizedScreenVelocity.x == 0.0f && vecNormalizedScreenVelocity.y == 0.0f)
		{
			return;
		}
		m_fFlickDirection = (vecNormalizedScreenVelocity.x < 0.0f) ? -1.0f : 1.0f;
		m_StateMachine.bProcessEvent(EStateMachineEvent.Flick);
	}
	#endregion

	#region Private
	/// <summary>
	/// Whether LeVamp, alive and in the pig's plane, is at most fDistanceX behind it (or at most m_EatDistanceX past it).
	/// </summary>
	private bool bVampWithin(float fDistanceX)
	{
		Transform poVamp = LeVamp.poGetTransform();
		if (!poVamp || !LeVamp.poGetHealth().bAlive() || !LeVamp.bInFrontPlane(m_Transform))
		{
			return false;
		}
		float fDeltaX = m_Transform.position.x - poVamp.position.x;
		return fDeltaX <= fDistanceX && fDeltaX >= -m_EatDistanceX;
	}

	/// <summary>
	/// Moves along x; with no ground under it the pig drowns, else bDone ends the state with Done.
	/// </summary>
	private void vMove(float fDeltaX, bool bDone)
	{
		Vector3 vecPosition = m_Transform.position;
		vecPosition.x += fDeltaX;
		m_Transform.position = vecPosition;

		if (m_Motor)
		{
			m_Motor.vComputeGround();
			if (!m_Motor.poGetLastComputedGroundCollider())
			{
				m_StateMachine.bProcessEvent(EStateMachineEvent.Drown);
				return;
			}
		}
		if (bDone)
		{
			m_StateMachine.bProcessEvent(EStateMachineEvent.Done);
		}
	}

	private bool bStateClipDone()
	{
		string szClip = m_StateMachine.eGetCurrentState().ToString();
		if (m_Animation && m_Animation.GetClip(szClip))
		{
			return !m_Animation.IsPlaying(szClip);
		}
		return m_fStateTime >= m_StateTime;
	}
	#endregion
}
