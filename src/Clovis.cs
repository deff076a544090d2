using UnityEngine;
using System.Collections;

/// <summary>
/// Clovis, the owner of a ClovisStateMachine, started once LeVamp and the session are ready. He waits below ground until
/// LeVamp comes within m_YankDistanceX, is yanked up, then runs at him along -x for m_RunTime; reaching him he attacks
/// (one hit of m_Damage); the Hypnosis power-up holds him while he runs; with no ground under him while running (his
/// BatsCharacterMotor, when he has one) he drowns. Attack, Die and Drown end in Disable, which sends him back to the
/// Recycler. Each state plays the clip of its name when his Animation holds one; a timed state sends Done when its clip
/// ends (or after m_StateTime without one). A super Clovis comes with a Spudzy and another Clovis (m_Spudzy,
/// m_OtherClovis), recycled together with him.
/// </summary>
[RequireComponent(typeof(ClovisStateMachine))]
public class Clovis : MonoBehaviour, IStateMachineOwner
{
	public Spudzy m_Spudzy;
	public Clovis m_OtherClovis;
	public float m_YankDistanceX = 10.0f;
	public float m_RunSpeed = 3.0f;
	public float m_RunTime = 4.0f;
	/// <summary>
	/// He attacks LeVamp when this close to him in x.
	/// </summary>
	public float m_AttackDistanceX = 1.0f;
	public float m_Damage = 1.0f;
	/// <summary>
	/// Length of a timed state whose clip is missing.
	/// </summary>
	public float m_StateTime = 0.5f;
	public float m_CrossFadeTime = 0.1f;

	private Transform m_Transform;
	private ClovisStateMachine m_StateMachine;
	private BatsCharacterMotor m_Motor;
	private Model m_Model;
	private Animation m_Animation;
	private AnimationEventList m_AnimationEventList;
	private bool m_bStarted;
	private bool m_bHasRun;
	private float m_fStateTime;

	public EStateMachineState eGetCurrentState()
	{
		return m_StateMachine.eGetCurrentState();
	}

	/// <summary>
	/// Whether he has come up and run since he was spawned.
	/// </summary>
	public bool bGetHasRun()
	{
		return m_bHasRun;
	}

	public bool bIsSuperClovis()
	{
		return m_Spudzy;
	}

	public Spudzy poGetSpudzy()
	{
		return m_Spudzy;
	}

	public Clovis poGetOtherClovis()
	{
		return m_OtherClovis;
	}

	public Transform poGetTransform()
	{
		return transform;
	}

	#region MonoBehaviour
	private void Awake()
	{
		m_Transform = transform;
		m_StateMachine = GetComponent<ClovisStateMachine>();
		m_StateMachine.vSetOwner(this, this);
		m_Motor = GetComponent<BatsCharacterMotor>();
		m_Model = GetComponent<Model>();
		m_AnimationEventList = GetComponent<AnimationEventList>();
	}

	private void OnEnable()
	{
		m_bStarted = false;
		m_bHasRun = false;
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

		switch (eState)
		{
		case EStateMachineState.IdleBelow:
			if (bVampWithin(m_YankDistanceX))
			{
				m_StateMachine.bProcessEvent(EStateMachineEvent.Yank);
			}
			break;
		case EStateMachineState.Run:
			vUpdateRun(fDeltaTime);
			break;
		case EStateMachineState.Hypnosis:
			if (!bHypnosis)
			{
				m_StateMachine.bProcessEvent(EStateMachineEvent.Done);
			}
			break;
		case EStateMachineState.Yank:
		case EStateMachineState.Attack:
		case EStateMachineState.Drown:
		case EStateMachineState.Die:
			if (bStateClipDone())
			{
				m_StateMachine.bProcessEvent(EStateMachineEvent.Done);
			}
			break;
		case EStateMachineState.Disable:
			Recycler.vRecycle(m_Transform);
			break;
		}
	}
	#endregion

	#region IStateMachineOwner
	public void vStateInit(EStateMachineState eState)
	{
		m_fStateTime = 0.0f;
		bool bLoop = (eState == EStateMachineState.IdleBelow || eState == EStateMachineState.Run || eState == EStateMachineState.Hypnosis);
		if (m_Animation)
		{
			AnimationFunctions.bPlay(m_Animation, m_Animation.GetClip(eState.ToString()), m_AnimationEventList, bLoop ? WrapMode.Loop : WrapMode.Once, m_CrossFadeTime);
		}

		switch (eState)
		{
		case EStateMachineState.Run:
			m_bHasRun = true;
			break;
		case EStateMachineState.Attack:
			vHurtVamp();
			break;
		}
	}

	public void vStateExit(EStateMachineState eState)
	{
	}
	#endregion

	#region Private
	private void vUpdateRun(float fDeltaTime)
	{
		Vector3 vecPosition = m_Transform.position;
		vecPosition.x -= m_RunSpeed * fDeltaTime;
		m_Transform.position = vecPosition;

		if (bVampWithin(m_AttackDistanceX))
		{
			m_StateMachine.bProcessEvent(EStateMachineEvent.Attack);
			return;
		}
		if (m_Motor)
		{
			m_Motor.vComputeGround();
			if (!m_Motor.poGetLastComputedGroundCollider())
			{
				m_StateMachine.bProcessEvent(EStateMachineEvent.Drown);
				return;
			}
		}
		if (m_fStateTime >= m_RunTime)
		{
			m_StateMachine.bProcessEvent(EStateMachineEvent.Done);
		}
	}

	private void vHurtVamp()
	{
		LeVampHealth poHealth = LeVamp.poGetHealth();
		if (!poHealth)
		{
			return;
		}
		SDamageInfo oDamageInfo = new SDamageInfo();
		oDamageInfo.m_fDamage = m_Damage;
		oDamageInfo.m_poAttackerObject = gameObject;
		oDamageInfo.m_poAttackerComponent = this;
		poHealth.bGetHurt(oDamageInfo);
	}

	/// <summary>
	/// Whether LeVamp, alive and in Clovis's plane, is at most fDistanceX behind him (or at most m_AttackDistanceX past
	/// him) in x.
	/// </summary>
	private bool bVampWithin(float fDistanceX)
	{
		Transform poVamp = LeVamp.poGetTransform();
		if (!poVamp || !LeVamp.poGetHealth().bAlive() || !LeVamp.bInFrontPlane(m_Transform))
		{
			return false;
		}
		float fDeltaX = m_Transform.position.x - poVamp.position.x;
		return fDeltaX <= fDistanceX && fDeltaX >= -m_AttackDistanceX;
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
