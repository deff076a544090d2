using UnityEngine;
using System.Collections;

/// <summary>
/// What a pig and Clovis share: a creature on the path that owns a state machine (given by poGetStateMachine), started
/// once its Model, LeVamp and the session are ready. Each frame, with the game running, it counts the time in the state
/// and lets the Hypnosis power-up take hold (while it lasts) before the creature's own vUpdateState. Each state plays the
/// clip of its name when the creature's Animation holds one (looped where bLoopState says so); a timed state is done
/// when its clip ends (or after m_StateTime without one). bHasMoved tells whether it has entered a moving state
/// (bMovingState) since it was enabled.
/// </summary>
public abstract class PathCreature : MonoBehaviour, IStateMachineOwner
{
	/// <summary>
	/// Length of a timed state whose clip is missing.
	/// </summary>
	public float m_StateTime = 0.5f;
	public float m_CrossFadeTime = 0.1f;

	protected Transform m_Transform;
	protected StateMachine m_StateMachine;
	protected float m_fStateTime;
	protected bool m_bHasMoved;
	private BatsCharacterMotor m_Motor;
	private Model m_Model;
	private Animation m_Animation;
	private AnimationEventList m_AnimationEventList;
	private bool m_bStarted;

	public EStateMachineState eGetCurrentState()
	{
		return m_StateMachine.eGetCurrentState();
	}

	#region Creature
	/// <summary>
	/// The creature's own state machine, on its object.
	/// </summary>
	protected abstract StateMachine poGetStateMachine();

	/// <summary>
	/// LeVamp counts as reaching the creature when he is at most this far past it in x.
	/// </summary>
	protected abstract float fGetContactDistanceX();

	protected abstract bool bLoopState(EStateMachineState eState);

	protected abstract bool bMovingState(EStateMachineState eState);

	/// <summary>
	/// The frame's work for eState, once the Hypnosis power-up has had its turn.
	/// </summary>
	protected abstract void vUpdateState(EStateMachineState eState, bool bHypnosis, float fDeltaTime);

	/// <summary>
	/// Called when eState is entered, after its clip has started.
	/// </summary>
	protected virtual void vOnStateInit(EStateMachineState eState)
	{
	}
	#endregion

	#region MonoBehaviour
	private void Awake()
	{
		m_Transform = transform;
		m_StateMachine = poGetStateMachine();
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
		vUpdateState(eState, bHypnosis, fDeltaTime);
	}
	#endregion

	#region IStateMachineOwner
	public void vStateInit(EStateMachineState eState)
	{
		m_fStateTime = 0.0f;
		if (bMovingState(eState))
		{
			m_bHasMoved = true;
		}
		if (m_Animation)
		{
			AnimationFunctions.bPlay(m_Animation, m_Animation.GetClip(eState.ToString()), m_AnimationEventList, bLoopState(eState) ? WrapMode.Loop : WrapMode.Once, m_CrossFadeTime);
		}
		vOnStateInit(eState);
	}

	public void vStateExit(EStateMachineState eState)
	{
	}
	#endregion

	#region Helpers
	/// <summary>
	/// Whether LeVamp, alive and in the creature's plane, is at most fDistanceX behind it (or at most
	/// fGetContactDistanceX past it) in x.
	/// </summary>
	protected bool bVampWithin(float fDistanceX)
	{
		Transform poVamp = LeVamp.poGetTransform();
		if (!poVamp || !LeVamp.poGetHealth().bAlive() || !LeVamp.bInFrontPlane(m_Transform))
		{
			return false;
		}
		float fDeltaX = m_Transform.position.x - poVamp.position.x;
		return fDeltaX <= fDistanceX && fDeltaX >= -fGetContactDistanceX();
	}

	protected void vMoveX(float fDeltaX)
	{
		Vector3 vecPosition = m_Transform.position;
		vecPosition.x += fDeltaX;
		m_Transform.position = vecPosition;
	}

	/// <summary>
	/// With no ground under the creature (its BatsCharacterMotor, when it has one) it drowns; true when it did.
	/// </summary>
	protected bool bDrownOffGround()
	{
		if (m_Motor)
		{
			m_Motor.vComputeGround();
			if (!m_Motor.poGetLastComputedGroundCollider())
			{
				m_StateMachine.bProcessEvent(EStateMachineEvent.Drown);
				return true;
			}
		}
		return false;
	}

	protected bool bStateClipDone()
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
