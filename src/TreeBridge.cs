/*
 * Drives a bridge obstacle that is cut by a swipe. Once its model, LeVamp and the session are
 * ready, it starts TreeBridgeStateMachine in Idle. The swipe's position relative to LeVamp then
 * sends it to Success or Fail. Idle, Success and Fail each run a per-frame coroutine that checks
 * LeVamp's x against an escape band beside the bridge, so a crossing is scored from positions
 * rather than physics trigger calls. An unhurt crossing past the band awards points, the
 * multiplier and a mission step once per enable, while drowning inside the band cancels that
 * reward. Band offsets are computed once per side and shared in statics.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(TreeBridgeStateMachine))]
public class TreeBridge : MonoBehaviour, ICallbackListener, IStateMachineOwner, ITouchable, ITriggerListener {

    public float m_Points;
    public Vector3 m_FloatingTextOffset;
    public float m_SwipeAngleMax;
    public AnimationClip m_AnimSuccess;
    public AnimationClip m_AnimFail;
    public AudioHelper.AudioClipContainer m_SoundCut;
    public AudioHelper.AudioClipContainer m_SoundSplash;
    public AudioHelper.AudioSourceContainer m_SoundSFX;
    public GameObject m_VFXSuccessTrail;
    public string m_SuccessTrailBone;
    public float m_SuccessOffsetX; // distance from left edge of bridge needed to escape left

    private Transform m_Transform;
    private Animation m_Animation;
    private AnimationEventList m_AnimationEventList;
    private Collider m_ColliderTouch;
    private GameObject m_ColliderEnvironmentObject;
    private TreeBridgeStateMachine m_StateMachine;
    private Transform m_SuccessTrailParentTransform;
    private static Mission m_MissionNStreams = null;
    private static Mission m_MissionCutNTreesInStream = null;
    private static Mission m_MissionGetNPigsOverStreams = null;
    private static Stat m_StatTreeCut = null;
	private TriggerDirect m_TriggerEscape;
    private TriggerDirect m_TriggerPigEscape;

    /// <summary>
    /// Shared by all bridges: the first bridge of each side to find a BoxCollider on its escape
    /// trigger stores that side's offsets here, and later bridges of that side reuse them.
    /// </summary>
    private static bool m_InitializedTriggerLeftDistances = false;
    private static float m_TriggerEscapeLeftEnterDistanceX;
    private static float m_TriggerEscapeLeftExitDistanceX;
    
    private static bool m_InitializedTriggerRightDistances = false;
    private static float m_TriggerEscapeRightEnterDistanceX;
    private static float m_TriggerEscapeRightExitDistanceX;
    
    /// <summary>
    /// Offsets added to this bridge's x that bound the range where LeVamp counts as inside the
    /// escape trigger.
    /// </summary>
    private float m_TriggerEscapeEnterDistanceX;
    private float m_TriggerEscapeExitDistanceX;
    
	/// <summary>
	/// Reset on each enable so a reused bridge can score again; hurt blocks the reward, and escaped
	/// stops further checks.
	/// </summary>
	private bool m_LeVampHurt;
	private bool m_LeVampEscaped;
    private Model m_Model;
    private static AchievementDefinition m_AchievementLumberJacques = null;

    private void Awake()
    {
        m_Transform = transform;
        m_ColliderTouch = collider;
        Transform oTransform = m_Transform.FindChild("BridgeCollision");
		m_TriggerEscape = TriggerDirect.poSetListener("Trigger_Escape", m_Transform, this, true);
        m_TriggerPigEscape = TriggerDirect.poSetListener("Trigger_PigEscape", m_Transform, this, true);
        if (oTransform)
        {
            m_ColliderEnvironmentObject = oTransform.gameObject;
        }
        m_StateMachine = GetComponent<TreeBridgeStateMachine>();
        m_StateMachine.vSetOwner(this, this);
        m_Model = gameObject.GetComponent<Model>();
        m_AnimationEventList = gameObject.GetComponent<AnimationEventList>();
        // Animation events arrive through vCallback, where only vPlaySplashSFX is handled.
        m_AnimationEventList.vSetListener(this);
        AudioManager.vRegisterAudioSource(m_SoundSFX.m_AudioSource);
    }

    private void OnEnable()
    {
        m_LeVampHurt = false;
        m_LeVampEscaped = false;
		StartCoroutine(vGetReady());
    }

    private IEnumerator vGetReady()
    {
        // Each yield waits a frame; setup holds here until the Model reports ready.
        while (!m_Model.bReady())
        {
            yield return true;
        }
        
        if (!m_Animation)
        {
            m_Animation = gameObject.GetComponentInChildren<Animation>();
        }
        
        if (!m_SuccessTrailParentTransform)
        {
            // Falls back to the bridge's own transform when the named bone is absent, so the
            // success trail still gets a parent.
            m_SuccessTrailParentTransform = m_Transform.Find(m_SuccessTrailBone);
            if (!m_SuccessTrailParentTransform)
            {
                m_SuccessTrailParentTransform = m_Transform;
            }
        }

        // Any name other than TreeBridgeLeft is treated as the right-hand side.
        bool bLeft = (name == "TreeBridgeLeft");
        bool bWasInitialized = (bLeft ? m_InitializedTriggerLeftDistances : m_InitializedTriggerRightDistances);
        // If the trigger or its BoxCollider is missing, the side's flag stays false and the next
        // bridge of that side tries again.
        if (!bWasInitialized && m_TriggerEscape)
        {
            Transform poTransform = m_TriggerEscape.poGetTransform();
			BoxCollider poBoxCollider = poTransform.GetComponent<BoxCollider> ();
            if (poBoxCollider)
            {
                // Band edges relative to the bridge, widened on both ends by LeVamp's capsule
                // radius. Example: trigger local x -2, box centre x 0.5, size x 3 and radius 0.4
                // give a base of 2 - 0.5 = 1.5, so enter is 1.5 - 1.5 - 0.4 = -0.4 and exit is 1.5
                // + 1.5 + 0.4 = 3.4.
                float fEnterX = (-poTransform.localPosition.x - poBoxCollider.center.x) - (0.5f * poBoxCollider.size.x) - LeVamp.fGetCapsuleColliderRadius();
                float fExitX = (-poTransform.localPosition.x - poBoxCollider.center.x) + (0.5f * poBoxCollider.size.x) + LeVamp.fGetCapsuleColliderRadius();
                if (bLeft)
                {
                    m_InitializedTriggerLeftDistances = true;
                    m_TriggerEscapeLeftEnterDistanceX = fEnterX;
                    m_TriggerEscapeLeftExitDistanceX = fExitX;
                }
                else
                {
                    m_InitializedTriggerRightDistances = true;
                    m_TriggerEscapeRightEnterDistanceX = fEnterX;
                    m_TriggerEscapeRightExitDistanceX = fExitX;
                }
            }
        }
        if (bLeft)
        {
            m_TriggerEscapeEnterDistanceX = m_TriggerEscapeLeftEnterDistanceX;
            m_TriggerEscapeExitDistanceX = m_TriggerEscapeLeftExitDistanceX;
        }
        else
        {
            m_TriggerEscapeEnterDistanceX = m_TriggerEscapeRightEnterDistanceX;
            m_TriggerEscapeExitDistanceX = m_TriggerEscapeRightExitDistanceX;
        }
        
		// Waits for LeVamp and the session to be ready, since once the machine starts,
		// vUpdateTriggerEscape reads LeVamp's transform every frame.
		yield return true;
        while (!LeVamp.poGetInstance())
        {
            yield return true;
        }
        while (!SessionData.bGameReady())
        {
            yield return true;
        }

		m_StateMachine.vBegin();
		yield return true;
    }

    public void vStateInit(EStateMachineState eState)
    {
        switch (eState)
        {
            case EStateMachineState.Idle: vStateInitIdle(); break;
            case EStateMachineState.Success: vStateInitSuccess(); break;
            case EStateMachineState.Fail: vStateInitFail(); break;
        }
    }

    public void vStateExit(EStateMachineState eState)
    {
        switch (eState)
        {
            case EStateMachineState.Idle: vStateExitIdle(); break;
        }
    }

    private void vStateInitIdle()
    {
        // Plays the success clip and freezes it at speed 0, holding its starting pose until Idle
        // exits.
        AnimationFunctions.bPlay(m_Animation, m_AnimSuccess, m_AnimationEventList, WrapMode.Once, 0.0f);
        m_Animation[m_AnimSuccess.name].speed = 0.0f;
        m_ColliderTouch.enabled = true;
        if (m_ColliderEnvironmentObject)
        {
            // The BridgeCollision child stays inactive in Idle and is activated only on Success.
            m_ColliderEnvironmentObject.SetActive(false);
        }
        m_StateMachine.vSetStateUpdateCoroutine("vStateUpdateIdle");
    }

    private IEnumerator vStateUpdateIdle()
    {
        while (m_StateMachine.eGetCurrentState() == EStateMachineState.Idle)
        {
            TutorialManager.vInitTutorial(m_Transform, ETutorialObject.TreeBridge);
            vUpdateTriggerEscape();
            yield return true;
        }
    }

    private void vStateExitIdle()
    {
        // Leaving Idle turns off the touch collider and lets the frozen success clip run at normal
        // speed.
        m_ColliderTouch.enabled = false;
        m_Animation[m_AnimSuccess.name].speed = 1.0f;
    }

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
    
    public void vOnFingerExit(Vector2 vecNormalizedScreenPosition, Vector2 vecNormalizedScreenVelocity)
	{
		// A purely vertical swipe is ignored, which also keeps the slope below from dividing by
		// zero.
		if (vecNormalizedScreenVelocity.x == 0)
		{
			return;
		}

		// Angle from horizontal in degrees, whatever the direction. Velocity (0.5, 0.5) gives
		// atan(1) = 45, which is rejected when m_SwipeAngleMax is 30; (0.5, 0.1) gives about 11.3
		// and passes.
		float fSwipeAngle = (180.0f / Mathf.PI) * Mathf.Atan(Mathf.Abs(vecNormalizedScreenVelocity.y / vecNormalizedScreenVelocity.x));
		if (fSwipeAngle > m_SwipeAngleMax)
		{
			return;
		}

		if (!TutorialManager.bExitTutorial(gameObject, ETutorialObject.TreeBridge))
		{
			return;
		}

		// Success needs LeVamp left of bridge x plus m_SuccessOffsetX: a bridge at 10 with offset
		// 2 succeeds for LeVamp at 11.9 and fails at 12. No LeVamp transform means Fail. In
		// TreeBridgeStateMachine's table, only Idle maps these events to a function.
		if (LeVamp.poGetTransform() && LeVamp.poGetTransform().position.x < m_Transform.position.x + m_SuccessOffsetX)
		{
			m_StateMachine.bProcessEvent(EStateMachineEvent.Success);
		}
		else
		{
			m_StateMachine.bProcessEvent(EStateMachineEvent.Fail);
		}
	}

    /// <summary>
    /// Stands in for the escape trigger using x positions: inside the enter to exit range counts as
    /// stay, and past exit counts as exit. With a bridge at 10, enter -0.4 and exit 3.4, x from 9.6
    /// to 13.4 is inside and 13.5 exits. Once hurt, only the exit test runs; once escaped, nothing
    /// runs.
    /// </summary>
    private void vUpdateTriggerEscape()
    {
		if (m_LeVampEscaped)
		{
			return;
		}
        if (!m_LeVampHurt)
        {
            if (LeVamp.poGetTransform().position.x >= m_Transform.position.x + m_TriggerEscapeEnterDistanceX)
            {
                if (LeVamp.poGetTransform().position.x <= m_Transform.position.x + m_TriggerEscapeExitDistanceX)
                {
                    vOnTriggerStay(m_TriggerEscape, LeVamp.poGetTransform());
                    return;
                }
            }
        }
        if (LeVamp.poGetTransform().position.x > m_Transform.position.x + m_TriggerEscapeExitDistanceX)
        {
            vOnTriggerExit(m_TriggerEscape, LeVamp.poGetTransform());
        }
    }

    public void vOnTriggerEnter(TriggerDirect poTrigger, Transform poTransform)
    {
        vOnTriggerStay(poTrigger, poTransform);
    }

    public void vOnTriggerStay(TriggerDirect poTrigger, Transform poTransform)
    {
        // Only the escape trigger counts, and only while poGetHealth gives a value.
        if (poTrigger != m_TriggerEscape || !LeVamp.poGetHealth())
        {
            return;
        }
        // Drowning inside the band marks the bridge hurt, which cancels the crossing reward.
        if (LeVamp.eGetCurrentState() == EStateMachineState.Drown)
        {
            m_LeVampHurt = true;
        }
    }

    public void vOnTriggerExit(TriggerDirect poTrigger, Transform poTransform)
    {
        if (poTrigger == m_TriggerEscape)
        {
            // The reward comes at most once per enable and not after drowning. m_LeVampEscaped is
            // set either way, so later exits do nothing and vUpdateTriggerEscape stops.
            if (!m_LeVampHurt && !m_LeVampEscaped)
            {
                SessionData.vEntitySetScore(m_Points, m_Transform.position + m_FloatingTextOffset);
                SessionData.vIncreaseMultiplier();
                MissionManager.vAdjustProgress(ref m_MissionNStreams, "MissionNStreams", 1.0f);
            }
            m_LeVampEscaped = true;
        }
        else if (poTrigger == m_TriggerPigEscape)
        {
            Pig pig = poTransform.GetComponent<Pig>();
            if (pig != null)
            {
                // A pig counts toward the mission only if it is fleeing when it leaves the pig
                // trigger.
                if (pig.eGetCurrentState() == EStateMachineState.Flee)
                {
                    MissionManager.vAdjustProgress(ref m_MissionGetNPigsOverStreams, "MissionGetNPigsOverStreams", 1.0f);
                }
            }
        }
    }

    private void vStateInitSuccess()
    {
        StatManager.vAdjustStat(ref m_StatTreeCut, EStat.TreeCut, 1.0f);
        AnimationFunctions.bPlay(m_Animation, m_AnimSuccess, m_AnimationEventList, WrapMode.Once, 0.0f);
        VFXManager.poPlayAttached(m_VFXSuccessTrail, m_SuccessTrailParentTransform, true);
        m_SoundSFX.vPlayRandomOneShot(m_SoundCut);
        m_StateMachine.vSetStateUpdateCoroutine("vStateUpdateSuccess");
        if (m_ColliderEnvironmentObject)
        {
            m_ColliderEnvironmentObject.SetActive(true);
        }

        // Compares the running total, including this cut, with the achievement goal; Fail adds
        // progress toward the same achievement instead.
        if (StatManager.fGetStatTotal(ref m_StatTreeCut, EStat.TreeCut) >= SocialManager.fGetAchievementGoal(ref m_AchievementLumberJacques, EAchievement.LumberJaques))
        {
            SocialManager.vEarnAchievement(m_AchievementLumberJacques);
        }
    }

    /// <summary>
    /// Success and Fail keep running the escape check, so a crossing still scores after the cut.
    /// </summary>
    private IEnumerator vStateUpdateSuccess()
    {
        while (m_StateMachine.eGetCurrentState() == EStateMachineState.Success)
        {
            vUpdateTriggerEscape();
            yield return true;
        }
    }

    private void vStateInitFail()
    {
        StatManager.vAdjustStat(ref m_StatTreeCut, EStat.TreeCut, 1.0f);
        AnimationFunctions.bPlay(m_Animation, m_AnimFail, m_AnimationEventList, WrapMode.Once, 0.0f);
        m_SoundSFX.vPlayRandomOneShot(m_SoundCut);
        SocialManager.vAddAchievementProgressTowardGoal(ref m_AchievementLumberJacques, EAchievement.LumberJaques, 1.0);
        MissionManager.vAdjustProgress(ref m_MissionCutNTreesInStream, "MissionCutNTreesInStream", 1.0f);
        m_StateMachine.vSetStateUpdateCoroutine("vStateUpdateFail");
    }

    private IEnumerator vStateUpdateFail()
    {
        while (m_StateMachine.eGetCurrentState() == EStateMachineState.Fail)
        {
            vUpdateTriggerEscape();
            yield return true;
        }
    }

    private void vPlaySplashSFX()
    {
        m_SoundSFX.vPlayRandomOneShot(m_SoundSplash);
    }

	/// <summary>
	/// Receives animation events by name; any name other than vPlaySplashSFX is logged and reported
	/// as an error.
	/// </summary>
	public void vCallback(string szCallback)
    {
        switch (szCallback)
        {
            case "vPlaySplashSFX": vPlaySplashSFX(); break;
            default:
                {
                    Debug.LogError("TreeBridge::vCallback(" + szCallback + "): unhandled");
                    FlurryAgent.Instance.onError("Err", "TreeBridge::vCallback(" + szCallback + "): unhandled", this.ToString());
                }
                break;
        }
    }

    /// <summary>
    /// No event carrying data is handled; each of these overloads logs and reports the name as
    /// unhandled.
    /// </summary>
    public void vCallback(string szCallback, int nData)
    {
        Debug.LogError("TreeBridge::vCallback(" + szCallback + "): unhandled");
        FlurryAgent.Instance.onError("Err", "TreeBridge::vCallback(" + szCallback + "): unhandled", this.ToString());
    }

    public void vCallback(string szCallback, float fData)
    {
        Debug.LogError("TreeBridge::vCallback(" + szCallback + "): unhandled");
        FlurryAgent.Instance.onError("Err", "TreeBridge::vCallback(" + szCallback + "): unhandled", this.ToString());
    }

    public void vCallback(string szCallback, string szData)
    {
        Debug.LogError("TreeBridge::vCallback(" + szCallback + "): unhandled");
        FlurryAgent.Instance.onError("Err", "TreeBridge::vCallback(" + szCallback + "): unhandled", this.ToString());
    }

	public void vCallback(string szCallback, Object poObject)
    {
        Debug.LogError("TreeBridge::vCallback(" + szCallback + "): unhandled");
        FlurryAgent.Instance.onError("Err", "TreeBridge::vCallback(" + szCallback + "): unhandled", this.ToString());
    }
}
