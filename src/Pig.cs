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
public class Pig : PathCreature, ITouchable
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

	public bool bProcessEvent(EStateMachineEvent eEvent)
	{
		return m_StateMachine.bProcessEvent(eEvent);
	}

	#region PathCreature
	protected override StateMachine poGetStateMachine()
	{
		return GetComponent<PigStateMachine>();
	}

	protected override float fGetContactDistanceX()
	{
		return m_EatDistanceX;
	}

	protected override bool bLoopState(EStateMachineState eState)
	{
		return eState == EStateMachineState.Idle || eState == EStateMachineState.Hypnosis || eState == EStateMachineState.Flee;
	}

	protected override bool bMovingState(EStateMachineState eState)
	{
		return eState == EStateMachineState.Flee || eState == EStateMachineState.Flick;
	}

	protected override void vUpdateState(EStateMachineState eState, bool bHypnosis, float fDeltaTime)
	{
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
	/// Moves along x; with no ground under it the pig drowns, else bDone ends the state with Done.
	/// </summary>
	private void vMove(float fDeltaX, bool bDone)
	{
		vMoveX(fDeltaX);
		if (bDrownOffGround())
		{
			return;
		}
		if (bDone)
		{
			m_StateMachine.bProcessEvent(EStateMachineEvent.Done);
		}
	}
	#endregion
}
