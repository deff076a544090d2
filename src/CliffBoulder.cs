/*
 * Runs a three-part breakable obstacle through a CliffBouldersStateMachine. Awake collects the
 * child touch objects and three named triggers. OnEnable resets the per-life flags and starts
 * vGetReady, which waits for the Model, the LeVamp instance and the game session before calling
 * vBegin. The state machine then calls vStateInit and vStateExit. Finger presses request the
 * HitOne, HitTwo and Success events in turn, and each break hides a touch object, activates the
 * next variant and plays a VFX. While in Idle or a hit state, the code polls LeVamp's x position
 * against distances derived from the trigger boxes. Tripping then either hurts LeVamp or, in the
 * bat variant, smashes the boulder outright.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Awake calls GetComponent for the state machine and uses the result without a null check, so this
/// attribute is what keeps that call valid.
/// </summary>
[RequireComponent( typeof( CliffBouldersStateMachine ) )]
public class CliffBoulder : MonoBehaviour, IStateMachineOwner, ITouchable, ITriggerListener
{
	public float m_CrossFadeTime = 0.1f;
	public float m_Damage = 0.0f;
	public float m_Points = 0.0f;
	public Vector3 m_FloatingTextOffset;
	
	public AnimationClip m_AnimActivate = null;
	public AnimationClip m_AnimHitRxn = null;
	
	public GameObject m_VFXBreakA = null;
	public GameObject m_VFXBreakB = null;
	public GameObject m_VFXBreakC = null;
	
	public string m_PartA = null;
	public string m_PartB = null;
	public string m_PartC = null;
	
	public AudioHelper.AudioSourceContainer m_SoundBoulderSFX = null;
	public AudioHelper.AudioClipContainer m_SoundBreak = null;
	public AudioHelper.AudioClipContainer m_SoundBreakFinal = null;
	public AudioHelper.AudioClipContainer m_SoundImpact = null;
	
	public AudioClip m_SoundStack1 = null;
	public AudioClip m_SoundStack2 = null;
	public AudioClip m_SoundStack3 = null;
	/// <summary>
	/// Base volume for the break sounds, read from the audio source at the first HitOne. Zero means
	/// not captured yet, so a source whose volume really is zero is read again on each HitOne.
	/// </summary>
	private float m_SoundInitialVolume = 0.0f;

	private Transform m_Transform = null;
	private Transform m_TransformA = null;
	private Transform m_TransformB = null;
	private Transform m_TransformC = null;

	private Rigidbody m_Rigidbody = null;
	
	private GameObject m_ColliderTouchObjectA = null;
	private GameObject m_ColliderTouchObjectB = null;
	private GameObject m_ColliderTouchObjectC = null;
	
	private CliffBouldersStateMachine m_StateMachine = null;
	
	private TriggerDirect m_TriggerTripLeVamp = null;
	private TriggerDirect m_TriggerSplatPig = null;
	private TriggerDirect m_TriggerAssemble = null;
	/// <summary>
	/// These distances are static, so they are computed by whichever boulder first gets past its
	/// model wait and are then shared by every CliffBoulder. Boulders whose trigger boxes differ
	/// still use those first values.
	/// </summary>
	private static bool m_InitializedTriggerDistances = false;
	private static float m_TriggerTripLeVampDistanceX = 0.0f;
	private static float m_TriggerAssembleDistanceX = 0.0f;
	
	private Animation m_Animation = null;
	private AnimationEventList m_AnimationEventList = null;
	
	private Variant m_VariantThreeLeft = null;
	private Variant m_VariantTwoLeft = null;
	private Variant m_VariantOneLeft = null;
	private Variant m_VariantNoneLeft = null;
	
	/// <summary>
	/// Both flags are cleared in OnEnable, so assembling and tripping each happen at most once per
	/// enable.
	/// </summary>
	private bool m_bAssembled = false;
	private bool m_Tripped = false;
	
	private static Mission m_MissionSmashNPumpkins;
	private static Mission m_MissionFlingNGarlicIntoPumpkin;
	private static Stat m_StatMostLeGourdeATroisSmashed;

	private Model m_Model = null;
	
	private void Awake()
	{
		m_Transform = transform;
		
		m_Rigidbody = rigidbody;
		
		Transform t = null;
		// A missing child leaves its field null. The toggles in the state methods check for that
		// before calling SetActive.
		t = m_Transform.FindChild( "TouchA" );
		m_ColliderTouchObjectA = t ? t.gameObject : null;
		t = m_Transform.FindChild( "TouchB" );
		m_ColliderTouchObjectB = t ? t.gameObject : null;
		t = m_Transform.FindChild( "TouchC" );
		m_ColliderTouchObjectC = t ? t.gameObject : null;
		
		m_StateMachine = GetComponent<CliffBouldersStateMachine>();
		m_StateMachine.vSetOwner( this, this );
		
		// Each trigger is looked up by name from this transform. This object receives that
		// trigger's callbacks through the ITriggerListener methods below.
		m_TriggerTripLeVamp = TriggerDirect.poSetListener( "Trigger_TripLeVamp", m_Transform, this, false );
		m_TriggerSplatPig = TriggerDirect.poSetListener( "Trigger_SplatPig", m_Transform, this, false );
		m_TriggerAssemble = TriggerDirect.poSetListener( "Trigger_Assemble", m_Transform, this, false );
		
		m_Model = m_Transform.GetComponent<Model>();
		
		m_AnimationEventList = gameObject.GetComponent<AnimationEventList>();
		AudioManager.vRegisterAudioSource( m_SoundBoulderSFX.m_AudioSource );
	}

	void OnEnable()
	{
		// Clearing both flags here lets a recycled boulder assemble and trip again. vGetReady is
		// started anew on every enable.
		m_bAssembled = false;
		m_Tripped = false;
		StartCoroutine( vGetReady() );
	}
	
	void OnDisable()
	{
		if ( m_TriggerTripLeVamp )
		{
			m_TriggerTripLeVamp.gameObject.SetActive( false );
		}
		if ( m_TriggerSplatPig )
		{
			m_TriggerSplatPig.gameObject.SetActive( false );
		}
		if ( m_TriggerAssemble )
		{
			m_TriggerAssemble.gameObject.SetActive( false );
		}
	}
	
	private IEnumerator vGetReady()
	{
		// Polls once per frame until the Model reports ready. The Animation, the variants and the
		// bone transforms all live in the model instance that Model builds.
		while ( !m_Model.bReady() )
		{
			yield return true;
		}

		// A non-null m_Animation marks that these lookups are already done. Later enables of the
		// same object skip them.
		if ( !m_Animation )
		{
			m_Animation = gameObject.GetComponentInChildren<Animation>();
			m_VariantThreeLeft = VariantList.poGetVariant( gameObject, "ThreeLeft" );
			m_VariantTwoLeft = VariantList.poGetVariant( gameObject, "TwoLeft" );
			m_VariantOneLeft = VariantList.poGetVariant( gameObject, "OneLeft" );
			m_VariantNoneLeft = VariantList.poGetVariant( gameObject, "NoneLeft" );
			
			m_TransformA = AnimationFunctions.poGetBoneTransformForPart( m_Transform, m_PartA );
			m_TransformB = AnimationFunctions.poGetBoneTransformForPart( m_Transform, m_PartB );
			m_TransformC = AnimationFunctions.poGetBoneTransformForPart( m_Transform, m_PartC );
		}
		
		if ( !m_InitializedTriggerDistances )
		{
			m_InitializedTriggerDistances = true;
			BoxCollider oBoxCollider = null;
			if ( m_TriggerTripLeVamp )
			{
				oBoxCollider = m_TriggerTripLeVamp.transform.GetComponent<BoxCollider>();
				if ( oBoxCollider )
				{
					// Takes the box's far local x edge, negates it, then subtracts LeVamp's
					// capsule radius. Example: center.x 3 and size.x 2 give -(3 + 1) = -4. With a
					// radius of 0.5 the result is -4.5, so the check fires once LeVamp.x reaches
					// the boulder's x minus 4.5. Transform scale is not applied.
					m_TriggerTripLeVampDistanceX = -( oBoxCollider.center.x + 0.5f * oBoxCollider.size.x );
					m_TriggerTripLeVampDistanceX -= LeVamp.fGetCapsuleColliderRadius();
				}
			}
			if ( m_TriggerAssemble )
			{
				oBoxCollider = m_TriggerAssemble.transform.GetComponent<BoxCollider>();
				if ( oBoxCollider )
				{
					m_TriggerAssembleDistanceX = -( oBoxCollider.center.x + 0.5f * oBoxCollider.size.x );
					m_TriggerAssembleDistanceX -= LeVamp.fGetCapsuleColliderRadius();
				}
			}
		}

		// After one extra frame, this waits until LeVamp exists, because the polling and trip code
		// call LeVamp statics on every frame.
		yield return true;
		while ( !LeVamp.poGetInstance() )
		{
			yield return true;
		}
		while ( !SessionData.bGameReady() )
		{
			yield return true;
		}

		// The state machine starts only once the model, LeVamp and the session are all ready.
		// Idle's init needs m_Animation and the variants found above.
		m_StateMachine.vBegin();
		
		yield return true;
	}

	private void vUpdateTriggerAssemble()
	{
		if ( m_bAssembled )
		{
			return;
		}
		// This position check acts as the trigger contact. Only the x axis is compared. A hit goes
		// through vOnTriggerEnter just as a physical trigger would.
		if ( LeVamp.poGetTransform().position.x >= ( m_Transform.position.x + m_TriggerAssembleDistanceX ) )
		{
			vOnTriggerEnter( m_TriggerAssemble, LeVamp.poGetTransform() );
		}
	}
	
	private void vUpdateTriggerTripLeVamp()
	{
		if ( m_Tripped )
		{
			return;
		}
		if ( LeVamp.poGetTransform().position.x >= ( m_Transform.position.x + m_TriggerTripLeVampDistanceX ) )
		{
			vOnTriggerEnter( m_TriggerTripLeVamp, LeVamp.poGetTransform() );
		}
	}
	
	public void vOnTriggerEnter( TriggerDirect poTrigger, Transform poTransform )
	{
		if ( poTrigger == m_TriggerTripLeVamp )
		{
			// The flag is set before any events so that neither polling nor a stay callback
			// repeats the trip.
			m_Tripped = true;
			if ( LeVamp.bInBatVariant() )
			{
				// In the bat variant the three break events are requested back to back, as if the
				// boulder had been tapped three times. LeVamp then attacks this boulder, and no
				// damage is dealt.
				m_StateMachine.bProcessEvent( EStateMachineEvent.HitOne );
				m_StateMachine.bProcessEvent( EStateMachineEvent.HitTwo );
				m_StateMachine.bProcessEvent( EStateMachineEvent.Success );
				LeVamp.poGetInstance().bAttack( this );
			}
			else
			{
				m_StateMachine.bProcessEvent( EStateMachineEvent.TripLeVamp );
			}
		}
		else if ( poTrigger == m_TriggerSplatPig )
		{
			// Runs on every enter and also on every stay callback, so a pig remaining in the
			// trigger is sent Die repeatedly.
			vSplatPig( poTransform.gameObject );
		}
		else if ( poTrigger == m_TriggerAssemble )
		{
			vAssemble( null );
		}
	}
	
	public void vOnTriggerStay( TriggerDirect poTrigger, Transform poTransform )
	{
		// Stay is routed to enter. Repeated trips and assembles are blocked by m_Tripped and
		// m_bAssembled.
		vOnTriggerEnter( poTrigger, poTransform );
	}
	
	public void vOnTriggerExit( TriggerDirect poTrigger, Transform poTransform )
	{
	}
	
	public void vStateInit( EStateMachineState eState )
	{
		switch ( eState )
		{
		case EStateMachineState.Idle:
			vStateInitIdle();
			break;
		case EStateMachineState.HitOne:
			vStateInitHitOne();
			break;
		case EStateMachineState.HitTwo:
			vStateInitHitTwo();
			break;
		case EStateMachineState.Success:
			vStateInitSuccess();
			break;
		case EStateMachineState.TripLeVamp:
			vStateInitTripLeVamp();
			break;
		case EStateMachineState.Done:
			vStateInitDone();
			break;
		}
	}
	
	/// <summary>
	/// Idle is the only state with exit work.
	/// </summary>
	public void vStateExit( EStateMachineState eState )
	{
		switch ( eState )
		{
		case EStateMachineState.Idle:
			vStateExitIdle();
			break;
		}
	}
	
	private void vStateInitIdle()
	{
		if ( m_VariantThreeLeft != null )
		{
			m_VariantThreeLeft.vActivate();
		}
		// Starts the activate clip and freezes it at speed 0, holding the first pose until
		// vAssemble sets speed back to 1.
		AnimationFunctions.bPlay( m_Animation, m_AnimActivate, m_AnimationEventList, WrapMode.Once, 0.0f );
		m_Animation[ m_AnimActivate.name ].speed = 0;
		// Success turns collisions off, so they are turned on again for a recycled boulder.
		m_Rigidbody.detectCollisions = true;
		if ( m_ColliderTouchObjectA )
		{
			m_ColliderTouchObjectA.SetActive( true );
		}
		if ( m_ColliderTouchObjectB )
		{
			m_ColliderTouchObjectB.SetActive( true );
		}
		if ( m_ColliderTouchObjectC )
		{
			m_ColliderTouchObjectC.SetActive( true );
		}
		if ( m_TriggerSplatPig )
		{
			m_TriggerSplatPig.gameObject.SetActive( true );
		}
		// The update coroutine is registered by method name, so renaming vStateUpdateIdle requires
		// changing this string too.
		m_StateMachine.vSetStateUpdateCoroutine( "vStateUpdateIdle" );
	}
	
	private IEnumerator vStateUpdateIdle()
	{
		// Ends on its own once the state leaves Idle. The tutorial call and both distance checks
		// run every frame until then.
		while ( m_StateMachine.eGetCurrentState() == EStateMachineState.Idle )
		{
			TutorialManager.vInitTutorial( m_Transform, ETutorialObject.PumpkinHazard );
			vUpdateTriggerAssemble();
			vUpdateTriggerTripLeVamp();
			yield return true;
		}
	}
	
	private void vStateExitIdle()
	{
		// Assembly is polled only during Idle, so its trigger is switched off when Idle ends.
		if ( m_TriggerAssemble )
		{
			m_TriggerAssemble.gameObject.SetActive( false );
		}
	}
	
	private void vAssemble( GameObject poGameObject )
	{
		if ( m_bAssembled )
		{
			return;
		}
		// Setting the flag first makes later calls return early. This unfreezes the activate clip
		// that Idle paused.
		m_bAssembled = true;
		m_Animation[ m_AnimActivate.name ].speed = 1;
		if ( m_TriggerAssemble )
		{
			m_TriggerAssemble.gameObject.SetActive( false );
		}
	}
	
	public void vOnFingerEnter( RaycastHit oRaycastHit )
	{
	}
	
	public void vOnFingerPress( RaycastHit oRaycastHit )
	{
		// A press is ignored whenever bExitTutorial returns false.
		if ( false == TutorialManager.bExitTutorial( gameObject, ETutorialObject.PumpkinHazard ) )
		{
			return;
		}

		// Idle requests HitOne and HitOne requests HitTwo. Every other state, including Success,
		// TripLeVamp and Done, requests Success, and the state machine decides whether to act on
		// it.
		switch ( m_StateMachine.eGetCurrentState() )
		{
		case EStateMachineState.Idle:
			m_StateMachine.bProcessEvent( EStateMachineEvent.HitOne );
			break;
		case EStateMachineState.HitOne:
			m_StateMachine.bProcessEvent( EStateMachineEvent.HitTwo );
			break;
		default:
			m_StateMachine.bProcessEvent( EStateMachineEvent.Success );
			break;
		}
	}
	
	public void vOnFingerHold( RaycastHit oRaycastHit )
	{
	}
	
	public void vOnFingerRelease()
	{
	}
	
	public void vOnFingerExit( Vector2 vecNormalizedScreenPosition, Vector2 vecNormalizedScreenVelocity )
	{
	}
	
	private void vStateInitHitOne()
	{
		if ( m_ColliderTouchObjectA )
		{
			m_ColliderTouchObjectA.SetActive( false );
		}
		m_VariantTwoLeft.vActivate();
		VFXManager.poPlayAtPosition( m_VFXBreakA, m_TransformA );
		
		if ( m_SoundBoulderSFX != null && m_SoundBoulderSFX.m_AudioSource )
		{
			if ( 0.0f == m_SoundInitialVolume )
			{
				m_SoundInitialVolume = m_SoundBoulderSFX.m_AudioSource.volume;
			}
			// The break sounds ramp through 0.85, 0.95 and then 1.0 of the base volume. For
			// example, a base of 0.8 gives 0.68, 0.76 and 0.8.
			m_SoundBoulderSFX.m_AudioSource.volume = m_SoundInitialVolume * 0.85f;
			m_SoundBoulderSFX.vPlayRandomOneShot( m_SoundBreak );
		}
		
		// HitOne and HitTwo share this coroutine. It has no exit condition of its own and keeps
		// polling for the trip.
		m_StateMachine.vSetStateUpdateCoroutine( "vStateInitHitOneOrTwo" );
	}
	
	private IEnumerator vStateInitHitOneOrTwo()
	{
		while ( true )
		{
			vUpdateTriggerTripLeVamp();
			yield return true;
		}
	}
	
	private void vStateInitHitTwo()
	{
		if ( m_ColliderTouchObjectB )
		{
			m_ColliderTouchObjectB.SetActive( false );
		}
		m_VariantOneLeft.vActivate();
		VFXManager.poPlayAtPosition( m_VFXBreakB, m_TransformB );
		
		if ( m_SoundBoulderSFX != null && m_SoundBoulderSFX.m_AudioSource )
		{
			// Uses the volume captured in HitOne. Both routes in this file request HitOne before
			// HitTwo.
			m_SoundBoulderSFX.m_AudioSource.volume = m_SoundInitialVolume * 0.95f;
			m_SoundBoulderSFX.vPlayRandomOneShot( m_SoundBreak );
		}
		
		m_StateMachine.vSetStateUpdateCoroutine( "vStateInitHitOneOrTwo" );
	}
	
	private void vStateInitSuccess()
	{
		// Records the smash stat, shows the score at the offset position and raises the
		// multiplier, then tears down the third part.
		StatManager.vAdjustStat( ref m_StatMostLeGourdeATroisSmashed, EStat.LeGourdeATroisSmashed, 1 );
		SessionData.vEntitySetScore( m_Points, m_Transform.position + m_FloatingTextOffset );
		SessionData.vIncreaseMultiplier();
		if ( m_ColliderTouchObjectC )
		{
			m_ColliderTouchObjectC.SetActive( false );
		}
		// With collisions off, the broken boulder no longer blocks physics contact.
		m_Rigidbody.detectCollisions = false;
		m_VariantNoneLeft.vActivate();
		VFXManager.poPlayAtPosition( m_VFXBreakC, m_TransformC );
		if ( m_TriggerTripLeVamp )
		{
			m_TriggerTripLeVamp.gameObject.SetActive( false );
		}
		if ( m_TriggerSplatPig )
		{
			m_TriggerSplatPig.gameObject.SetActive( false );
		}
		if ( null == m_SoundBoulderSFX.m_AudioSource )
		{
			Debug.LogWarning("m_SoundBoulderSFX.m_AudioSource == null");
		}
		else
		{
			m_SoundBoulderSFX.m_AudioSource.volume = m_SoundInitialVolume;
			m_SoundBoulderSFX.vPlayRandomOneShot(m_SoundBreakFinal);
		}
		
		// Each completed smash adds one to this mission's progress.
		MissionManager.vAdjustProgress( ref m_MissionSmashNPumpkins, "MissionSmashNPumpkins", 1.0f );
	}
	
	private void vStateInitTripLeVamp()
	{
		// All three touch objects are turned off, so the boulder can no longer be tapped after
		// tripping LeVamp.
		if ( m_ColliderTouchObjectA )
		{
			m_ColliderTouchObjectA.SetActive( false );
		}
		if ( m_ColliderTouchObjectB )
		{
			m_ColliderTouchObjectB.SetActive( false );
		}
		if ( m_ColliderTouchObjectC )
		{
			m_ColliderTouchObjectC.SetActive( false );
		}

		// Check if state has changed.
		if ( EStateMachineState.TripLeVamp != m_StateMachine.eGetCurrentState() )
		{
			// Returning here skips the damage, the hit reaction and the impact sound.
			return;
		}
				
		if ( m_TriggerTripLeVamp )
		{
			m_TriggerTripLeVamp.gameObject.SetActive( false );
		}
		// Builds a Trip damage record that names this boulder as both attacker object and attacker
		// component, then applies it to LeVamp's health.
		SDamageInfo oDamageInfo = new SDamageInfo();
		oDamageInfo.m_fDamage = m_Damage;
		oDamageInfo.m_poAttackerObject = gameObject;
		oDamageInfo.m_poAttackerComponent = this;
		oDamageInfo.m_eType = EDamage.Trip;
		LeVamp.poGetHealth().bGetHurt( oDamageInfo );
		AnimationFunctions.bPlay( m_Animation, m_AnimHitRxn, m_AnimationEventList, WrapMode.Once, m_CrossFadeTime );
		m_SoundBoulderSFX.vPlaySoundFromContainer( m_SoundImpact );
	}
	
	private void vStateInitDone()
	{
	}
	
	private void vSplatPig( GameObject poGameObject )
	{
		if ( !poGameObject )
		{
			return;
		}
		// Objects without a Pig component are ignored. Only a pig that is not a blood pig and is
		// in the Flick state counts toward this mission, but any pig is sent Die.
		Pig oPig = poGameObject.GetComponent<Pig>();
		if ( oPig )
		{
			if ( false == oPig.bIsBloodPig() )
			{
				if ( EStateMachineState.Flick == oPig.eGetCurrentState() )
				{
					MissionManager.vAdjustProgress( ref m_MissionFlingNGarlicIntoPumpkin, "MissionFlingNGarlicIntoPumpkin", 1.0f );
				}
			}
			oPig.bProcessEvent( EStateMachineEvent.Die );
		}
	}
	
	/// <summary>
	/// Sound 1 checks TouchC, sound 2 checks TouchB and sound 3 checks TouchA, so each stack sound
	/// plays only while its matching part is still intact. For example, 2 is silent once HitTwo has
	/// hidden TouchB.
	/// </summary>
	private void vPlayPumpkinStackSound(int soundNumber)
	{
		if (soundNumber == 1 && m_ColliderTouchObjectC.activeSelf == true)
		{
			m_SoundBoulderSFX.m_AudioSource.PlayOneShot(m_SoundStack1);
		}
		else if (soundNumber == 2 && m_ColliderTouchObjectB.activeSelf == true)
		{
			m_SoundBoulderSFX.m_AudioSource.PlayOneShot(m_SoundStack2);
		}
		else if (soundNumber == 3 && m_ColliderTouchObjectA.activeSelf == true)
		{
			m_SoundBoulderSFX.m_AudioSource.PlayOneShot(m_SoundStack3);
		}
	}
}
