using UnityEngine;
using System.Collections;

/// <summary>
/// Clovis, the owner of a ClovisStateMachine, started once LeVamp and the session are ready. He waits below ground until
/// LeVamp comes within m_YankDistanceX, is yanked up, then runs at him along -x for m_RunTime; reaching him he attacks
/// (one hit of m_Damage); the Hypnosis power-up holds him while he runs; with no ground under him while running (his
/// BatsCharacterMotor, when he has one) he drowns. Attack, Die and Drown end in Disable, which sends him back to the
/// Recycler. Each state plays the clip of its name when his Animation holds one; a timed state sends Done when its clip
/// ends (or after m_StateTime without one). A super Clovis comes with a Spudzy and another Clovis (m_Spudzy,
/// m_OtherClovis), recycled together with him; each time he is spawned he takes a Spudzy of m_Spudzy's name from the
/// Recycler, beside him, and they go back to it together.
/// </summary>
[RequireComponent(typeof(ClovisStateMachine))]
public class Clovis : PathCreature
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
	/// Whether he has come up and run since he was spawned.
	/// </summary>
	public bool bGetHasRun()
	{
		return m_bHasMoved;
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

	#region PathCreature
	protected override StateMachine poGetStateMachine()
	{
		return GetComponent<ClovisStateMachine>();
	}

	protected override float fGetContactDistanceX()
	{
		return m_AttackDistanceX;
	}

	protected override bool bLoopState(EStateMachineState eState)
	{
		return eState == EStateMachineState.IdleBelow || eState == EStateMachineState.Run || eState == EStateMachineState.Hypnosis;
	}

	protected override bool bMovingState(EStateMachineState eState)
	{
		return eState == EStateMachineState.Run;
	}

	protected override void vUpdateState(EStateMachineState eState, bool bHypnosis, float fDeltaTime)
	{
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
			if (m_Spudzy)
			{
				Recycler.vRecycle(m_Spudzy.poGetTransform());
			}
			Recycler.vRecycle(m_Transform);
			break;
		}
	}

	protected override void vOnStateInit(EStateMachineState eState)
	{
		if (eState == EStateMachineState.IdleBelow && m_Spudzy)
		{
			m_Spudzy = Recycler.poGetObject(m_Spudzy.name, m_Transform.position, m_Transform.rotation, m_Transform.parent).GetComponent<Spudzy>();
			m_Spudzy.m_Clovis = this;
		}
		if (eState == EStateMachineState.Attack)
		{
			vHurtVamp();
		}
	}
	#endregion

	#region Private
	private void vUpdateRun(float fDeltaTime)
	{
		vMoveX(-m_RunSpeed * fDeltaTime);
		if (bVampWithin(m_AttackDistanceX))
		{
			m_StateMachine.bProcessEvent(EStateMachineEvent.Attack);
			return;
		}
		if (bDrownOffGround())
		{
			return;
		}
		if (m_fStateTime >= m_RunTime)
		{
			m_StateMachine.bProcessEvent(EStateMachineEvent.Done);
		}
	}

	private void vHurtVamp()
	{
		SDamageInfo oDamageInfo = new SDamageInfo();
		oDamageInfo.m_fDamage = m_Damage;
		oDamageInfo.m_poAttackerObject = gameObject;
		oDamageInfo.m_poAttackerComponent = this;
		LeVamp.poGetHealth().bGetHurt(oDamageInfo);
	}
	#endregion
}
