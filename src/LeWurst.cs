/*
 * Drives a wurst enemy through LeWurstStateMachine, which calls vStateInit and vStateExit on this
 * component. Each init turns on the matching triggers, colliders and animation, then names an
 * update coroutine that later raises Done or another event. Awake wires up triggers, animation
 * events and audio. OnEnable resets per-life counters, waits for the model to load, caches
 * animation, variants and bones, then waits for the vamp before beginning the machine; super
 * wursts go straight into Swing. Trigger contact, downward swipes and the Hypnosis power-up push
 * events, and death awards score, stats, missions and a pin-time achievement.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

// Assumes that the GameObject also has a LeWurstStateMachine script attached to it.
[RequireComponent(typeof(LeWurstStateMachine))]
public class LeWurst : MonoBehaviour,
		ICallbackListener, IStateMachineOwner, ITouchable, ITriggerListener {
	#region (Public)
	/// <summary>
	/// The largest swipe angle, in degrees from straight down, that vOnFingerExit still accepts as
	/// a pin.
	/// </summary>
	public	float					m_SwipeAngleMax;
	public	float					m_Damage;
	public	float					m_Points;
	public	Vector3					m_FloatingTextOffset;
	public	bool					m_Super;
	/// <summary>
	/// Height added above the landing spot when a swing starts.
	/// </summary>
	public	float					m_SwingStartHeight;
	/// <summary>
	/// An absolute world y; the drop sounds play once the falling wurst goes below it.
	/// </summary>
	public	float					m_SwingSoundStartHeight;
	/// <summary>
	/// Added to the vertical velocity each second during the swing, so the wurst only comes down to
	/// its landing height if this is negative.
	/// </summary>
	public	float					m_SwingGravity;
	public	AnimationClip			m_AnimIdle;
	public	AnimationClip			m_AnimHypnosis;
	public	AnimationClip			m_AnimAttack;
	public	AnimationClip			m_AnimPinned;
	public	AnimationClip			m_AnimDie;
	public	AnimationClip			m_AnimSwing;
	public	AnimationClip			m_AnimLand;
	public	GameObject				m_VFXHypnosisHead;
	public	string					m_VFXHypnosisHeadBone;
	public	GameObject				m_VFXHypnosisSmall;
	/// <summary>
	/// Its length sizes both small-VFX arrays in Awake, and each name is looked up as a child of
	/// this transform.
	/// </summary>
	public	string[]				m_VFXHypnosisSmallBone;
	public	GameObject				m_VFXSquish;
	public	GameObject				m_VFXSuperLand;
	public	AudioHelper.AudioClipContainer		m_SoundVODrop;
	public	AudioHelper.AudioClipContainer		m_SoundVOPinnedDown;
	public	AudioHelper.AudioClipContainer		m_SoundVODeath;
	public	AudioHelper.AudioClipContainer		m_SoundSquish;
	public	AudioHelper.AudioClipContainer		m_SoundSquishIntoGround;
	public	AudioHelper.AudioClipContainer		m_SoundDrop;
	public	AudioHelper.AudioClipContainer		m_SoundLand;
	public	AudioHelper.AudioSourceContainer	m_SoundDIA;
	public	AudioHelper.AudioSourceContainer	m_SoundSFX;
	// Required by ICallbackListener
	public void vCallback(string szCallback) {
		// The damage animation event is the only callback handled; every other name, in any
		// overload, is logged and reported as an error.
		if (szCallback == "vAnimEvent_Damage") {
			vAnimEvent_Damage();
		}
		else {
			Debug.LogError("LeWurst::vCallback(" + szCallback + "): unhandled");
			FlurryAgent.Instance.onError("Err", "LeWurst::vCallback(" + szCallback + "): unhandled", this.ToString());
		}
	}
	// Required by ICallbackListener
	public void vCallback(string szCallback, int nData) {
		Debug.LogError("LeWurst::vCallback(" + szCallback + "): unhandled");
		FlurryAgent.Instance.onError("Err", "LeWurst::vCallback(" + szCallback + "): unhandled", this.ToString());
	}
	// Required by ICallbackListener
	public void vCallback(string szCallback, float fData) {
		Debug.LogError("LeWurst::vCallback(" + szCallback + "): unhandled");
		FlurryAgent.Instance.onError("Err", "LeWurst::vCallback(" + szCallback + "): unhandled", this.ToString());
	}
	// Required by ICallbackListener
	public void vCallback(string szCallback, string szData) {
		Debug.LogError("LeWurst::vCallback(" + szCallback + "): unhandled");
		FlurryAgent.Instance.onError("Err", "LeWurst::vCallback(" + szCallback + "): unhandled", this.ToString());
	}
	// Required by ICallbackListener
	public void vCallback(string szCallback, UnityEngine.Object poObject) {
		Debug.LogError("LeWurst::vCallback(" + szCallback + "): unhandled");
		FlurryAgent.Instance.onError("Err", "LeWurst::vCallback(" + szCallback + "): unhandled", this.ToString());
	}
	/// <summary>
	/// Blend time for every state animation except Idle, which starts with no cross fade.
	/// </summary>
	public float		m_CrossFadeTime = 0.1f;
	#endregion // Public

	#region (Protected)
	private Transform		m_Transform;
	private Animation		m_Animation;
	private AnimationEventList	m_AnimationEventList;
	private GameObject		m_ColliderTouchObject;
	private LeWurstStateMachine	m_StateMachine;
	private TriggerDirect		m_TriggerAttack;
	private TriggerDirect		m_TriggerKillMe;
	private TriggerDirect		m_TriggerUnspawnCoin;
	private Variant			m_VariantBase;
	private Variant			m_VariantStandard;
	private Variant			m_VariantHypnosis;
	private Variant			m_VariantDie;
	/// <summary>
	/// Switched to LeWurstSuper in Awake when the GameObject's name contains "Super". This changes
	/// which tutorial runs and gates attacks in vAttack.
	/// </summary>
	private ETutorialObject		m_TutorialObject = ETutorialObject.LeWurst;
	#endregion // Protected

	#region (Private)
	/// <summary>
	/// These static fields are shared by every wurst and are passed by ref into the manager calls
	/// that use them.
	/// </summary>
	private static AchievementDefinition		m_AchievementUnderYourThumb = null;
	private static Mission				m_MissionDrainNWursts = null;
	private static Mission				m_MissionDrainAllLeWurstNDistance = null;
	private static Mission				m_MissionDrainNWurstsOneGame = null;
	private static Mission				m_MissionDrainNLeWurstFly = null;
	private static Stat				m_StatMostLeWurstKilled = null;
	private Model					m_Model;
	private Transform				m_VFXHypnosisHeadTransform;
	private Transform[]				m_VFXHypnosisSmallTransform;
	private Transform				m_VFXInstanceHypnosisHead;
	private Transform[]				m_VFXInstanceHypnosisSmall;
	/// <summary>
	/// Starts at the UnderYourThumb goal and counts down in vUpdatePinTimer; if it is still
	/// positive when the wurst dies, the achievement is earned.
	/// </summary>
	private float					m_PinTimer;
	/// <summary>
	/// Keeps vAnimEvent_Damage to a single hit per enable.
	/// </summary>
	private bool					m_Attacked;
	/// <summary>
	/// The y the wurst had when the swing began, used as the landing height.
	/// </summary>
	private float					m_SwingLandY;
	private Vector3					m_SwingVelocity;
	private bool					m_DropSoundPlayed;
	/// <summary>
	/// Counts Update calls that ran while the game was ready, and is reset on each enable.
	/// </summary>
	private int					m_FramesAlive;
	#endregion // Private

	#region (MonoBehaviour)
	void Awake() {
		if (!m_Transform) {
			m_Transform = transform;
		}
		// The touch collider is optional, so every later use checks it for null.
		Transform poTransform = m_Transform.FindChild("Collider_Touch");
		if (poTransform) {
			m_ColliderTouchObject = poTransform.gameObject;
		}
		m_StateMachine = GetComponent<LeWurstStateMachine>();
		m_StateMachine.vSetOwner(this, this);
		// Each trigger is a named child whose contacts come back to vOnTriggerEnter,
		// vOnTriggerStay and vOnTriggerExit.
		m_TriggerAttack = TriggerDirect.poSetListener("Trigger_Attack", m_Transform, this, false);
		m_TriggerKillMe = TriggerDirect.poSetListener("Trigger_KillMe", m_Transform, this, false);
		m_TriggerUnspawnCoin = TriggerDirect.poSetListener("Trigger_UnspawnCoin", m_Transform, this, false);
		// The arrays are allocated once here, and vGetReady fills the transforms after the model
		// is ready.
		m_VFXHypnosisSmallTransform = new Transform[m_VFXHypnosisSmallBone.Length];
		m_VFXInstanceHypnosisSmall = new Transform[m_VFXHypnosisSmallBone.Length];
		m_Model = gameObject.GetComponent<Model>();
		m_AnimationEventList = gameObject.GetComponent<AnimationEventList>();
		// Animation events reach this component through vCallback.
		m_AnimationEventList.vSetListener(this);
		AudioManager.vRegisterAudioSource(m_SoundDIA.m_AudioSource);
		AudioManager.vRegisterAudioSource(m_SoundSFX.m_AudioSource);
		if (name.Contains("Super")) {
			m_TutorialObject = ETutorialObject.LeWurstSuper;
		}
	}
	void OnEnable() {
		vReset();
		StartCoroutine(vGetReady());
	}
	void OnDisable() {
		vHypnosisEnable(false);
		if (m_TriggerAttack) {
			m_TriggerAttack.gameObject.SetActive(false);
		}
		if (m_TriggerKillMe) {
			m_TriggerKillMe.gameObject.SetActive(false);
		}
		if (m_TriggerUnspawnCoin) {
			m_TriggerUnspawnCoin.gameObject.SetActive(false);
		}
	}
	void vReset() {
		// Gives the pin timer its full budget again each time the object is enabled.
		m_PinTimer = (float)SocialManager.fGetAchievementGoal(ref m_AchievementUnderYourThumb, EAchievement.UnderYourThumb);
		m_Attacked = false;
		m_DropSoundPlayed = false;
		m_FramesAlive = 0;
	}
	/// <summary>
	/// The !m_Animation check means the animation, variants and bone lookups run only once per
	/// object, not on each re-enable.
	/// </summary>
	IEnumerator vGetReady() {
		while (!m_Model.bReady()) {
			yield return (true);
		}

		if (!m_Transform) {
			m_Transform = transform;
		}
		if (!m_Animation) {
			m_Animation = gameObject.GetComponentInChildren<Animation>();
			GameObject poGameObject = gameObject;
			m_VariantBase = VariantList.poGetVariant(poGameObject, "Base");
			m_VariantStandard = VariantList.poGetVariant(poGameObject, "Standard");
			m_VariantHypnosis = VariantList.poGetVariant(poGameObject, "Hypnosis");
			m_VariantDie = VariantList.poGetVariant(poGameObject, "Die");
			m_VFXHypnosisHeadTransform = m_Transform.FindChild(m_VFXHypnosisHeadBone);
			int nHypnosisTransforms = m_VFXHypnosisSmallBone.Length;
			if (m_VFXHypnosisSmallTransform.Length > 0) {
				for (int nTransform = 0; nTransform < nHypnosisTransforms; nTransform += 1) {
					Transform poTransform = m_Transform.FindChild(m_VFXHypnosisSmallBone[nTransform]);
					// A missing bone is logged and its slot left null, and the remaining bones are
					// still looked up.
					if (!poTransform) {
						Debug.LogError("LeWurst::vOnModelReady: bone not found: " + m_VFXHypnosisSmallBone[nTransform]);
						FlurryAgent.Instance.onError("Err", "LeWurst::vOnModelReady: bone not found: " + m_VFXHypnosisSmallBone[nTransform], this.ToString());
						continue;
					}
					m_VFXHypnosisSmallTransform[nTransform] = poTransform;
				}
			}
		}

		// Clears any hypnosis look or effects left over from an earlier life before the machine
		// starts.
		vHypnosisEnable(false);

		while (!LeVamp.poGetInstance()) {
			yield return (true);
		}
		// The machine begins only if the session is ready at this moment; otherwise this coroutine
		// ends without starting it.
		if (SessionData.bGameReady()) {
			m_StateMachine.vBegin();
			if (m_Super) {
				m_StateMachine.bProcessEvent(EStateMachineEvent.Swing);
			}
		}
		yield return (true);
	}
	public int		nGetFramesAlive() {
		return (m_FramesAlive);
	}
	void Update() {
		if (!SessionData.bGameReady()) {
			return;
		}
		m_FramesAlive += 1;
		// Re-sends the Hypnosis event every frame while the power-up is active and the state is
		// not yet Hypnosis.
		if (PowerUpManager.bPowerUpActive(EPowerUp.Hypnosis)) {
			if (m_StateMachine.eGetCurrentState() != EStateMachineState.Hypnosis) {
				m_StateMachine.bProcessEvent(EStateMachineEvent.Hypnosis);
			}
		}
	}
	#endregion // MonoBehaviour

	#region (ITriggerListener)
	public void vOnTriggerEnter(TriggerDirect poTrigger, Transform poTransform) {
		if (poTrigger == m_TriggerAttack) {
			vAttack(LeVamp.poGetGameObject());
		}
		else if (poTrigger == m_TriggerKillMe) {
			vKillMe(LeVamp.poGetGameObject());
		}
		else if (poTrigger == m_TriggerUnspawnCoin) {
			// Only objects whose names start with "Coin" are switched off.
			if (poTransform.name.StartsWith("Coin")) {
				poTransform.gameObject.SetActive(false);
			}
		}
	}
	public void vOnTriggerStay(TriggerDirect poTrigger, Transform poTransform) {
		// Stay repeats Enter, so attack and kill events are sent every frame while the vamp
		// overlaps. vAttack, vKillMe and the state machine decide whether anything happens.
		vOnTriggerEnter(poTrigger, poTransform);
	}
	public void vOnTriggerExit(TriggerDirect poTrigger, Transform poTransform) {
	}	
	#endregion // ITriggerListener

	#region (IStateMachineOwner)
	public bool bProcessEvent(EStateMachineEvent eEvent) {
		return (m_StateMachine.bProcessEvent(eEvent));
	}
	/// <summary>
	/// States not listed here have no init work.
	/// </summary>
	public void vStateInit(EStateMachineState eState) {
		switch (eState) {
			case EStateMachineState.Idle:		vStateInitIdle();		break;
			case EStateMachineState.Swing:		vStateInitSwing();		break;
			case EStateMachineState.Land:		vStateInitLand();		break;
			case EStateMachineState.Hypnosis:	vStateInitHypnosis();	break;
			case EStateMachineState.Attack:		vStateInitAttack();		break;
			case EStateMachineState.Done:		vStateInitDone();		break;
			case EStateMachineState.Pinned:		vStateInitPinned();		break;
			case EStateMachineState.WaitForDie:	vStateInitWaitForDie();	break;
			case EStateMachineState.Die:		vStateInitDie();		break;
			case EStateMachineState.Dead:		vStateInitDead();		break;
		}
	}
	/// <summary>
	/// Only these four states undo what their init turned on.
	/// </summary>
	public void vStateExit(EStateMachineState eState) {
		switch (eState) {
			case EStateMachineState.Idle:		vStateExitIdle();		break;
			case EStateMachineState.Land:		vStateExitLand();		break;
			case EStateMachineState.Pinned:		vStateExitPinned();		break;
			case EStateMachineState.Hypnosis:	vStateExitHypnosis();	break;
		}
	}
	#endregion // IStateMachineOwner

	#region (Protected)
	private void vStateInitIdle() {
		if (m_ColliderTouchObject) {
			m_ColliderTouchObject.SetActive(true);
		}
		m_VariantBase.vActivate();
		m_VariantStandard.vActivate();
		// Idle loops with no cross fade, unlike the other states.
		AnimationFunctions.bPlay(m_Animation, m_AnimIdle, m_AnimationEventList, WrapMode.Loop, 0.0f);
		if (m_TriggerAttack) {
			m_TriggerAttack.gameObject.SetActive(true);
		}
		if (m_TriggerKillMe) {
			m_TriggerKillMe.gameObject.SetActive(false);
		}
		if (m_TriggerUnspawnCoin) {
			m_TriggerUnspawnCoin.gameObject.SetActive(true);
		}
		// The coroutine is given by name, so the string must match the method name exactly.
		m_StateMachine.vSetStateUpdateCoroutine("vStateUpdateIdle");
	}
	IEnumerator vStateUpdateIdle() {
		while (m_StateMachine.eGetCurrentState() == EStateMachineState.Idle) {
			// The tutorial is started again every frame the wurst stays idle.
			TutorialManager.vInitTutorial(m_Transform, m_TutorialObject);
			if (PowerUpManager.bPowerUpActive(EPowerUp.Hypnosis)) {
				m_StateMachine.bProcessEvent(EStateMachineEvent.Hypnosis);
				break;
			}
			yield return (true);
		}
		yield return (true);
	}
	private void vStateExitIdle() {
		if (m_ColliderTouchObject) {
			m_ColliderTouchObject.SetActive(false);
		}
		if (m_TriggerAttack) {
			m_TriggerAttack.gameObject.SetActive(false);
		}
		if (m_TriggerUnspawnCoin) {
			m_TriggerUnspawnCoin.gameObject.SetActive(false);
		}
	}
	private void vStateInitSwing() {
		AnimationFunctions.bPlay(m_Animation, m_AnimSwing, m_AnimationEventList, WrapMode.Loop, m_CrossFadeTime);
		m_StateMachine.vSetStateUpdateCoroutine("vStateUpdateSwing");
	}
	IEnumerator vStateUpdateSwing() {
		// The first yield delays the setup one frame. The landing height is then the current y,
		// and the wurst is lifted above it.
		yield return (true);
		m_SwingLandY = m_Transform.position.y;
		m_Transform.position += new Vector3(0.0f, m_SwingStartHeight, 0.0f);
		m_SwingVelocity.Set(0.0f, 0.0f, 0.0f);
		while (m_StateMachine.eGetCurrentState() == EStateMachineState.Swing) {
			// Velocity changes before position. With a start height of 5 and a gravity of -20, it
			// falls about 10·t² and lands after roughly 0.71 s.
			m_SwingVelocity.y += m_SwingGravity * Time.deltaTime;
			m_Transform.position += m_SwingVelocity * Time.deltaTime;
			if (!m_DropSoundPlayed) {
				if (m_Transform.position.y < m_SwingSoundStartHeight) {
					m_SoundDIA.vPlaySoundFromContainer(m_SoundVODrop);
					m_SoundSFX.vPlaySoundFromContainer(m_SoundDrop);
					m_DropSoundPlayed = true;
				}
			}
			// The last step can drop below the landing height; vStateInitLand snaps it back.
			if (m_Transform.position.y <= m_SwingLandY) {
				m_StateMachine.bProcessEvent(EStateMachineEvent.Done);
				break;
			}
			yield return (true);
		}
	}
	private void vStateInitLand() {
		// Puts y back exactly on the landing height after the last fall step overshot it.
		m_Transform.position = new Vector3(m_Transform.position.x, m_SwingLandY, m_Transform.position.z);
		AnimationFunctions.bPlay(m_Animation, m_AnimLand, m_AnimationEventList, WrapMode.Once, m_CrossFadeTime);
		VFXManager.poPlayAtPosition(m_VFXSuperLand, m_Transform);
		m_SoundSFX.vPlaySoundFromContainer(m_SoundLand);
		if (m_ColliderTouchObject) {
			m_ColliderTouchObject.SetActive(true);
		}
		if (m_TriggerAttack) {
			m_TriggerAttack.gameObject.SetActive(true);
		}
		m_StateMachine.vSetStateUpdateCoroutine("vStateUpdateLand");
	}
	IEnumerator vStateUpdateLand() {
		while (m_StateMachine.eGetCurrentState() == EStateMachineState.Land) {
			// Land and Attack both finish when their Once-mode clip stops playing.
			if (!m_Animation.isPlaying) {
				m_StateMachine.bProcessEvent(EStateMachineEvent.Done);
				break;
			}
			yield return (true);
		}
	}
	private void vStateExitLand() {
		if (m_ColliderTouchObject) {
			m_ColliderTouchObject.SetActive(false);
		}
		if (m_TriggerAttack) {
			m_TriggerAttack.gameObject.SetActive(false);
		}
	}
	private void vHypnosisEnable(bool bEnable) {
		if (bEnable) {
			m_VariantHypnosis.vActivate();
			m_VFXInstanceHypnosisHead = VFXManager.poPlayAttached(m_VFXHypnosisHead, m_VFXHypnosisHeadTransform, false);
			// Instances are stored only when poPlayAttached returns one, and slots whose bone was
			// not found still pass a null transform.
			for (int nTransform = (m_VFXHypnosisSmallTransform.Length - 1); nTransform >= 0; nTransform -= 1) {
				Transform poVFXInstance = VFXManager.poPlayAttached(m_VFXHypnosisSmall, m_VFXHypnosisSmallTransform[nTransform], false);
				if (poVFXInstance) {
					m_VFXInstanceHypnosisSmall[nTransform] = poVFXInstance;
				}
			}
		}
		else {
			// OnDisable can call this before vGetReady has looked up the variants, so this
			// reference may still be null.
			if (m_VariantHypnosis != null) {
				m_VariantHypnosis.vDeactivate();
			}
			Recycler.vRecycle(m_VFXInstanceHypnosisHead);
			m_VFXInstanceHypnosisHead = null;
			for (int nTransform = (m_VFXInstanceHypnosisSmall.Length - 1); nTransform >= 0; nTransform -= 1) {
				Recycler.vRecycle(m_VFXInstanceHypnosisSmall[nTransform]);
				m_VFXInstanceHypnosisSmall[nTransform] = null;
			}
		}
	}
	private void vStateInitHypnosis() {
		if (m_ColliderTouchObject) {
			m_ColliderTouchObject.SetActive(true);
		}
		if (m_TriggerKillMe) {
			m_TriggerKillMe.gameObject.SetActive(true);
		}
		vHypnosisEnable(true);
		AnimationFunctions.bPlay(m_Animation, m_AnimHypnosis, m_AnimationEventList, WrapMode.Loop, m_CrossFadeTime);
		m_StateMachine.vSetStateUpdateCoroutine("vStateUpdateHypnosis");
	}
	IEnumerator vStateUpdateHypnosis() {
		while (m_StateMachine.eGetCurrentState() == EStateMachineState.Hypnosis) {
			// Ends hypnosis through the Done event as soon as the power-up runs out.
			if (!PowerUpManager.bPowerUpActive(EPowerUp.Hypnosis)) {
				m_StateMachine.bProcessEvent(EStateMachineEvent.Done);
				break;
			}
			yield return (true);
		}
		yield return (true);
	}
	private void vStateExitHypnosis() {
		if (m_ColliderTouchObject) {
			m_ColliderTouchObject.SetActive(false);
		}
		if (m_TriggerKillMe) {
			m_TriggerKillMe.gameObject.SetActive(false);
		}
		vHypnosisEnable(false);
	}
	#endregion // Protected

	#region (ITouchable)
	public void vOnFingerPress(RaycastHit oRaycastHit) {
	}
	public void vOnFingerEnter(RaycastHit oRaycastHit) {
	}
	public void vOnFingerHold(RaycastHit oRaycastHit) {
	}
	public void vOnFingerRelease() {
	}
	public void vOnFingerExit(Vector2 vecNormalizedScreenPosition, Vector2 vecNormalizedScreenVelocity) {
		// Only downward swipes (negative y) count. This also keeps the division below from
		// dividing by zero.
		if (vecNormalizedScreenVelocity.y >= 0.0f) {
			return;
		}
		if (!m_StateMachine.bStateHasEvent(EStateMachineEvent.Pinned)) {
			return;
		}
		// The angle from vertical is |atan(x/y)|, so a velocity of (0.3, -0.3) gives 45°, which a
		// 30° limit rejects.
		float fAngle = Mathf.Abs(Mathf.Rad2Deg * Mathf.Atan(vecNormalizedScreenVelocity.x / vecNormalizedScreenVelocity.y));
		if (fAngle > m_SwipeAngleMax) {
			return;
		}
		// The swipe pins the wurst only when bExitTutorial returns true for this object.
		if (!TutorialManager.bExitTutorial(gameObject, m_TutorialObject)) {
			return;
		}
		m_StateMachine.bProcessEvent(EStateMachineEvent.Pinned);
	}
	#endregion // ITouchable

	#region (Private)
	private void vAttack(GameObject poGameObject) {
		if (!poGameObject) {
			return;
		}
		// A super wurst does not attack until its tutorial is complete.
		if (m_TutorialObject == ETutorialObject.LeWurstSuper && !TutorialManager.bTutorialComplete(m_TutorialObject)) {
			return;
		}
		m_StateMachine.bProcessEvent(EStateMachineEvent.Attack);
	}
	private void vStateInitAttack() {
		AnimationFunctions.bPlay(m_Animation, m_AnimAttack, m_AnimationEventList, WrapMode.Once, m_CrossFadeTime);

		if (LeVamp.poGetInstance()) {
			// Speeds up the attack as difficulty rises. With a hard walk speed of 6, an easy one
			// of 3 and a difficulty of 0.5, the ratio is 2 and the speed 1.5.
			float fSpeed = Mathf.Lerp(1.0f, LeVamp.poGetInstance().m_WalkSpeedHard / LeVamp.poGetInstance().m_WalkSpeedEasy, SessionData.fGetBaseDifficulty());
			m_Animation[m_AnimAttack.name].speed = fSpeed;
		}

		m_StateMachine.vSetStateUpdateCoroutine("vStateUpdateAttack");
	}
	IEnumerator vStateUpdateAttack() {
		while (m_StateMachine.eGetCurrentState() == EStateMachineState.Attack) {
			if (!m_Animation.isPlaying) {
				m_StateMachine.bProcessEvent(EStateMachineEvent.Done);
				break;
			}
			yield return (true);
		}
		yield return (true);
	}
	private void vAnimEvent_Damage() {
		// Damage applies only in the Attack state and only once. The clip then goes back to normal
		// speed.
		if (m_StateMachine.eGetCurrentState() != EStateMachineState.Attack || m_Attacked) {
			return;
		}
		SDamageInfo oDamageInfo = new SDamageInfo();
		oDamageInfo.m_fDamage = m_Damage;
		oDamageInfo.m_poAttackerObject = gameObject;
		oDamageInfo.m_poAttackerComponent = this;
		LeVamp.poGetHealth().bGetHurt(oDamageInfo);
		m_Attacked = true;

		m_Animation[m_AnimAttack.name].speed = 1.0f;
	}
	private void vStateInitDone() {
		AnimationFunctions.bPlay(m_Animation, m_AnimIdle, m_AnimationEventList, WrapMode.Loop, m_CrossFadeTime);
		MissionManager.vLockProgress(ref m_MissionDrainAllLeWurstNDistance, "MissionDrainAllLeWurstNDistance", true);
	}
	private void vStateInitPinned() {
		// Re-entering Pinned while the pinned clip is playing skips the squish effects and sounds.
		if (!m_Animation.IsPlaying(m_AnimPinned.name)) {
			AnimationFunctions.bPlay(m_Animation, m_AnimPinned, m_AnimationEventList, WrapMode.Loop, m_CrossFadeTime);
			VFXManager.poPlayAtPosition(m_VFXSquish, m_Transform);
			m_SoundSFX.vPlayRandomOneShot(m_SoundSquish);
			m_SoundSFX.vPlayRandomOneShot(m_SoundSquishIntoGround);
			m_SoundDIA.vPlaySoundFromContainer(m_SoundVOPinnedDown);
		}
		if (m_TriggerKillMe) {
			m_TriggerKillMe.gameObject.SetActive(true);
		}
		// The pinned state runs the pin-timer countdown as its update coroutine.
		m_StateMachine.vSetStateUpdateCoroutine("vUpdatePinTimer");
	}
	IEnumerator vStateUpdatePinned() {
		while (m_StateMachine.eGetCurrentState() == EStateMachineState.Pinned && m_StateMachine.nGetFramesInState() <= 1) {
			yield return (true);
		}
	}
	IEnumerator vUpdatePinTimer() {
		// Subtracts SessionData's real delta time each frame until the timer reaches zero. The
		// timer is only restored in vReset, so time spent pinned adds up over one life.
		while (m_PinTimer > 0.0f) {
			m_PinTimer -= SessionData.fGetRealDeltaTime();
			yield return (true);
		}
		yield return (true);
	}
	private void vStateExitPinned() {
		if (m_TriggerKillMe) {
			m_TriggerKillMe.gameObject.SetActive(false);
		}
	}
	private void vKillMe(GameObject poGameObject) {
		// The kill goes through only in a state that accepts WaitForDie and only if the vamp's
		// bAttack agrees.
		if (!poGameObject || !m_StateMachine.bStateHasEvent(EStateMachineEvent.WaitForDie)) {
			return;
		}
		LeVamp poVamp = poGameObject.GetComponent<LeVamp>();
		if (!poVamp) {
			return;
		}
		if (poVamp.bAttack(this)) {
			m_StateMachine.bProcessEvent(EStateMachineEvent.WaitForDie);
		}
	}
	private void vStateInitWaitForDie() {
		m_StateMachine.vSetStateUpdateCoroutine("vStateUpdateWaitForDie");
	}
	IEnumerator vStateUpdateWaitForDie() {
		// Lets the current clip finish, then loops idle. This coroutine raises no event; Die has
		// to come from elsewhere.
		while (m_Animation.isPlaying) {
			yield return (true);
		}
		AnimationFunctions.bPlay(m_Animation, m_AnimIdle, m_AnimationEventList, WrapMode.Loop, m_CrossFadeTime);
		yield return (true);
	}
	private void vStateInitDie() {
		m_VariantBase.vActivate();
		m_VariantDie.vActivate();
		AnimationFunctions.bPlay(m_Animation, m_AnimDie, m_AnimationEventList, WrapMode.Once, m_CrossFadeTime);
		m_SoundDIA.vPlaySoundFromContainer(m_SoundVODeath);
		// The score text appears at the wurst's position plus m_FloatingTextOffset.
		SessionData.vEntitySetScore(m_Points, (m_Transform.position + m_FloatingTextOffset));
		SessionData.vIncreaseMultiplier();
		StatManager.vAdjustStat(ref m_StatMostLeWurstKilled, EStat.LeWurstKilled, 1.0f);
		MissionManager.vAdjustProgress(ref m_MissionDrainNWursts, "MissionDrainNWursts", 1.0f);
		MissionManager.vAdjustProgress(ref m_MissionDrainNWurstsOneGame, "MissionDrainNWurstsOneGame", 1.0f);
		// The fly mission counts only kills made while the vamp is in its bat form.
		if (LeVamp.bInBatVariant()) {
			MissionManager.vAdjustProgress(ref m_MissionDrainNLeWurstFly, "MissionDrainNLeWurstFly", 1.0f);
		}
		if (m_PinTimer > 0.0f) {
			SocialManager.vEarnAchievement(ref m_AchievementUnderYourThumb, EAchievement.UnderYourThumb);
		}
		m_StateMachine.vSetStateUpdateCoroutine("vStateUpdateDie");
	}
	IEnumerator vStateUpdateDie() {
		while (m_StateMachine.eGetCurrentState() == EStateMachineState.Die) {
			if (!m_Animation.isPlaying) {
				// Done is raised once the death clip stops.
				m_StateMachine.bProcessEvent(EStateMachineEvent.Done);
				break;
			}
			yield return (true);
		}
		yield return (true);
	}
	/// <summary>
	/// Dead has no init work.
	/// </summary>
	private void vStateInitDead() {
	}
	#endregion // Private
}
