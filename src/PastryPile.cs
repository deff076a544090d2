/*
 * Drives a tappable pastry pile through DonutPileStateMachine. Awake caches components and
 * registers this object as owner; OnEnable waits for the model and the game to be ready, then
 * starts the machine. Idle enables the collider and holds the activate clip still at speed 0. A
 * finger press fires Success, which resumes the clip, counts the mission, scores points and polls
 * until the animation stops. It then fires Done, which cross-fades to the looping idle clip.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(DonutPileStateMachine))]
public class PastryPile : MonoBehaviour, IStateMachineOwner, ITouchable
{
	public float m_Points;

	public Vector3 m_FloatingTextOffset;

	public float m_CrossFadeTime;

	public AnimationClip m_AnimActivate;

	public AnimationClip m_AnimActivateIdle;

	public AudioSource m_SoundPastryPileSource;

	private Transform m_Transform;

	private Collider m_ColliderTouch;

	private Animation m_Animation;

	private Model m_Model;

	private DonutPileStateMachine m_StateMachine;

	/// <summary>
	/// Static, so all piles share one mission reference, which vAdjustProgress receives by ref.
	/// </summary>
	private static Mission m_MissionTapNPastries;

	private void Awake()
	{
		if (!this.m_Transform)
		{
			this.m_Transform = base.transform;
		}
		this.m_ColliderTouch = base.collider;
		this.m_Model = base.gameObject.GetComponent<Model>();
		AudioManager.vRegisterAudioSource(this.m_SoundPastryPileSource);
		this.m_StateMachine = base.GetComponent<DonutPileStateMachine>();
		this.m_StateMachine.vSetOwner(this, this);
	}

	private void OnEnable()
	{
		base.StartCoroutine(this.vGetReady());
	}

	private IEnumerator vGetReady()
	{
		while (!this.m_Model.bReady())
		{
			yield return true;
		}
		if (!this.m_Transform)
		{
			this.m_Transform = base.transform;
		}
		// The Animation is searched for in children only after the model reports ready.
		if (!this.m_Animation)
		{
			this.m_Animation = base.gameObject.GetComponentInChildren<Animation>();
		}
		while (!SessionData.bGameReady())
		{
			yield return true;
		}
		this.m_StateMachine.vBegin();
		yield return true;
		yield break;
	}

	public void vStateInit(EStateMachineState eState)
	{
		switch (eState)
		{
		case EStateMachineState.Idle:
			this.vStateInitIdle();
			break;
		case EStateMachineState.Success:
			this.vStateInitSuccess();
			break;
		case EStateMachineState.Done:
			this.vStateInitDone();
			break;
		}
	}

	public void vStateExit(EStateMachineState eState)
	{
		if (eState == EStateMachineState.Idle)
		{
			this.vStateExitIdle();
		}
	}

	private void vStateInitIdle()
	{
		this.m_ColliderTouch.enabled = true;
		AnimationFunctions.bPlay(this.m_Animation, this.m_AnimActivate, null, WrapMode.Once, 0f);
		this.m_Animation[this.m_AnimActivate.name].speed = 0f;
	}

	private void vStateExitIdle()
	{
		// Disabling the collider when leaving Idle stops further presses from reaching the
		// machine.
		this.m_ColliderTouch.enabled = false;
	}

	private void vStateInitSuccess()
	{
		this.m_Animation[this.m_AnimActivate.name].speed = 1f;
		MissionManager.vAdjustProgress(ref PastryPile.m_MissionTapNPastries, "MissionTapNPastries", 1f);
		SessionData.vEntitySetScore(this.m_Points, this.m_Transform.position + this.m_FloatingTextOffset);
		this.m_StateMachine.vSetStateUpdateCoroutine("vStateUpdateSuccess");
	}

	private IEnumerator vStateUpdateSuccess()
	{
		// Polling also ends if the state changes elsewhere; the break stops it once Done has been
		// sent.
		while (this.m_StateMachine.eGetCurrentState() == EStateMachineState.Success)
		{
			if (!this.m_Animation.isPlaying)
			{
				this.m_StateMachine.bProcessEvent(EStateMachineEvent.Done);
				break;
			}
			yield return true;
		}
		yield return true;
		yield break;
	}

	private void vStateInitDone()
	{
		AnimationFunctions.bPlay(this.m_Animation, this.m_AnimActivateIdle, null, WrapMode.Loop, this.m_CrossFadeTime);
	}

	public void vOnFingerPress(RaycastHit oRaycastHit)
	{
		// Only Idle maps Success to a function, so presses in other states change nothing.
		this.m_StateMachine.bProcessEvent(EStateMachineEvent.Success);
	}

	public void vOnFingerEnter(RaycastHit oRaycastHit)
	{
	}

	public void vOnFingerHold(RaycastHit oRaycastHit)
	{
	}

	public void vOnFingerRelease()
	{
	}

	public void vOnFingerExit(Vector2 vecNormalizedScreenPosition, Vector2 vecNormalizedScreenVelocity)
	{
	}
}
