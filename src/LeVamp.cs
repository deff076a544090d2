using UnityEngine;
using System.Collections;

/// <summary>
/// The player's runner in the Gameplay scene (one instance, reached through the static accessors).
/// He idles until the intro is complete and the session is ready, then runs along +x at a speed between
/// m_WalkSpeedEasy and m_WalkSpeedHard by the session's difficulty; the Treadmill scrolls the world against his
/// displacement. He stands on the ground his BatsCharacterMotor finds below him and falls where there is none; falling
/// m_DrownDepth below the last ground (a stream with no bridge) drowns him: he is hurt, swims on, and climbs out where
/// there is ground again. He attacks what he is sent at (bAttack): a CliffBoulder is smashed in passing, a LeWurst is
/// drained, standing, for m_DrainTime, which heals him and ends with the LeWurst's Die event. When his health
/// (LeVampHealth) is gone he is Dead: once the mob has caught him (ChaseManager) and m_DeathTime has passed, the run
/// ends and the AAR scene comes up in place of the Gameplay scene. Clips are played by the name of his state ("Idle",
/// "Run", "Attack", "Drown", "Dead") when his Animation holds them. His hat, clothes and skin are the variants of his
/// VariantList named by the store (kept in PlayerPrefs under m_HatVariant, m_ClothesVariant and m_SkinVariant, the
/// enums' "Default" until one is equipped), each name behind its slot's prefix ("Hat_", "Clothes_", "Skin_"), as the
/// slots share names.
/// His CapsuleCollider, with a (kinematic) Rigidbody, is what the hazards' trigger zones meet.
/// </summary>
[RequireComponent(typeof(LeVampHealth), typeof(BatsCharacterMotor), typeof(CapsuleCollider))]
[RequireComponent(typeof(Rigidbody))]
public class LeVamp : MonoBehaviour
{
	public float m_WalkSpeedEasy = 6.0f;
	public float m_WalkSpeedHard = 12.0f;
	/// <summary>
	/// Vertical acceleration while falling (negative is down).
	/// </summary>
	public float m_Gravity = -30.0f;
	/// <summary>
	/// Falling this far below the ground he last stood on drowns him; keep it below the motor's m_RaycastHeight, so the
	/// ground he climbs out onto is found from the water.
	/// </summary>
	public float m_DrownDepth = 1.0f;
	public float m_DrownDamage = 1.0f;
	/// <summary>
	/// Least time in the water before he can climb out.
	/// </summary>
	public float m_DrownTime = 1.0f;
	public float m_DrainTime = 0.5f;
	/// <summary>
	/// Health that draining a LeWurst gives back.
	/// </summary>
	public float m_DrainHealth = 1.0f;
	/// <summary>
	/// How long the attack on a boulder lasts; he keeps running through it.
	/// </summary>
	public float m_AttackTime = 0.3f;
	/// <summary>
	/// Time between the mob catching him and the after-run screen.
	/// </summary>
	public float m_DeathTime = 2.0f;
	/// <summary>
	/// How long the Livre Free charm pulls coins to him, and the last part of it that the HUD counts down.
	/// </summary>
	public float m_LivreFreeTime = 15.0f;
	public float m_LivreFreeCountdownTime = 3.0f;
	/// <summary>
	/// Objects up to this far behind his plane (in z) count as in his (front) plane.
	/// </summary>
	public float m_FrontPlaneDepth = 1.0f;
	public float m_CrossFadeTime = 0.1f;
	public Camera m_HUDCamera;

	private static LeVamp s_poSingleton = null;
	private static bool s_bIntroComplete = false;

	private Transform m_Transform;
	private LeVampHealth m_Health;
	private BatsCharacterMotor m_Motor;
	private CapsuleCollider m_CapsuleCollider;
	private Animation m_Animation;
	private AnimationEventList m_AnimationEventList;
	private Vector3 m_vecStartLocalPosition;

	private EStateMachineState m_eState = EStateMachineState.Idle;
	private float m_fStateTime;
	private float m_fVelocityY;
	private float m_fLastGroundY;
	private bool m_bHadGround;
	private LeWurst m_DrainTarget;
	private bool m_bBatVariantShown;
	private bool m_bLivreFreeStarted;
	private float m_fLivreFreeRemaining;

	private string m_HatVariant;
	private string m_ClothesVariant;
	private string m_SkinVariant;

	#region Static accessors
	public static LeVamp poGetInstance()
	{
		return s_poSingleton;
	}

	public static Transform poGetTransform()
	{
		return s_poSingleton ? s_poSingleton.m_Transform : null;
	}

	public static GameObject poGetGameObject()
	{
		return s_poSingleton ? s_poSingleton.gameObject : null;
	}

	public static LeVampHealth poGetHealth()
	{
		return s_poSingleton ? s_poSingleton.m_Health : null;
	}

	public static EStateMachineState eGetCurrentState()
	{
		return s_poSingleton ? s_poSingleton.m_eState : EStateMachineState.Idle;
	}

	public static bool bIntroComplete()
	{
		return s_bIntroComplete;
	}

	/// <summary>
	/// The intro camera has handed over to the gameplay camera: the HUD comes on and the run can begin.
	/// </summary>
	public static void vIntroComplete()
	{
		s_bIntroComplete = true;
		SessionData.vSetGameReady(true);
		vSetHUDCameraEnabled(true);
	}

	public static bool bHUDCameraEnabled()
	{
		return s_poSingleton && s_poSingleton.m_HUDCamera && s_poSingleton.m_HUDCamera.enabled;
	}

	/// <summary>
	/// The HUD's object: inactive while the pause menu is up.
	/// </summary>
	public static GameObject poGetHUDObject()
	{
		return HUD.poGetInstance() ? HUD.poGetInstance().gameObject : null;
	}

	/// <summary>
	/// Hides the HUD (its camera) until the intro is complete.
	/// </summary>
	public static void vDisableHUD()
	{
		vSetHUDCameraEnabled(false);
	}

	/// <summary>
	/// In bat form (the Bat power-up, shown as his "Bat" variant) he flies: he attacks boulders instead of tripping on
	/// them, and he does not fall.
	/// </summary>
	public static bool bInBatVariant()
	{
		return PowerUpManager.bPowerUpActive(EPowerUp.Bat);
	}

	/// <summary>
	/// Whether the object is in his plane (the foreground) rather than in the background behind it.
	/// </summary>
	public static bool bInFrontPlane(Transform poTransform)
	{
		if (!s_poSingleton || !poTransform)
		{
			return false;
		}
		return poTransform.position.z <= s_poSingleton.m_Transform.position.z + s_poSingleton.m_FrontPlaneDepth;
	}

	public static float fGetCapsuleColliderRadius()
	{
		return (s_poSingleton && s_poSingleton.m_CapsuleCollider) ? s_poSingleton.m_CapsuleCollider.radius : 0.0f;
	}

	/// <summary>
	/// Set by the Livre Free charm: for m_LivreFreeTime the coins fly to him (Coin.m_ForceMagnet).
	/// </summary>
	public static bool DoesLivreFree { get; set; }

	/// <summary>
	/// The run is being left (its end, restart or quit) before the Gameplay scene is disabled: what the run set outside
	/// the scene ends (Livre Free and its coin magnet), a drain under way is dropped, and each completed active mission
	/// gives its reward (rank points) and makes room for a new one.
	/// </summary>
	public static void vOnPreDisable()
	{
		DoesLivreFree = false;
		Coin.m_ForceMagnet = false;
		if (s_poSingleton)
		{
			s_poSingleton.m_bLivreFreeStarted = false;
			s_poSingleton.m_DrainTarget = null;
		}
		for (int nSlot = 0; nSlot < MissionManager.poGetInstance().m_MaxActiveMissions; ++nSlot)
		{
			if (MissionManager.bComplete(nSlot))
			{
				RankManager.vAddPoints(MissionManager.nGetReward(nSlot));
				MissionManager.vDeactivateMission(nSlot);
			}
		}
	}

	/// <summary>
	/// Reports the run's session to Flurry as it ends ("Restart", "Quit"), with the session value of every stat.
	/// </summary>
	public static void vFlurrySession(string szEnd)
	{
		FlurryAgent.Instance.logEvent("Session" + szEnd);
		if (StatManager.poGetInstance())
		{
			StatManager.vFlurrySession();
		}
	}
	#endregion

	#region Instance members
	/// <summary>
	/// Attacks what he is sent at: a LeWurst is drained (he stands, then it gets Die), anything else (a boulder, in bat
	/// form) is smashed in passing. Returns false when he cannot: before the run, dead, drowning or already attacking.
	/// </summary>
	public bool bAttack(MonoBehaviour poTarget)
	{
		if (!poTarget || m_eState != EStateMachineState.Run)
		{
			return false;
		}
		m_DrainTarget = poTarget as LeWurst;
		vSetState(EStateMachineState.Attack);
		return true;
	}

	public void vSetSkinVariant(string szVariant)
	{
		vSetVariant(ref m_SkinVariant, "Skin_" + szVariant);
		PlayerPrefs.SetString("m_SkinVariant", szVariant);
	}

	public void vSetClothingVariant(string szVariant)
	{
		vSetVariant(ref m_ClothesVariant, "Clothes_" + szVariant);
		PlayerPrefs.SetString("m_ClothesVariant", szVariant);
	}

	public void vSetHatVariant(string szVariant)
	{
		vSetVariant(ref m_HatVariant, "Hat_" + szVariant);
		PlayerPrefs.SetString("m_HatVariant", szVariant);
	}

	/// <summary>
	/// His health has run out.
	/// </summary>
	internal void vOnDeath()
	{
		m_DrainTarget = null;
		m_fVelocityY = 0.0f;
		vSetState(EStateMachineState.Dead);
		StartCoroutine(vEndRun());
	}
	#endregion

	#region MonoBehaviour
	private void Awake()
	{
		s_poSingleton = this;
		m_Transform = transform;
		m_vecStartLocalPosition = m_Transform.localPosition;
		m_Health = GetComponent<LeVampHealth>();
		m_Motor = GetComponent<BatsCharacterMotor>();
		m_CapsuleCollider = GetComponent<CapsuleCollider>();
		m_AnimationEventList = GetComponent<AnimationEventList>();
	}

	private void OnEnable()
	{
		// A run from the menu comes with the intro again; a restart keeps it complete.
		if (!SessionData.bGameReady())
		{
			s_bIntroComplete = false;
		}
		vSetHUDCameraEnabled(s_bIntroComplete);

		m_Transform.localPosition = m_vecStartLocalPosition;
		m_fVelocityY = 0.0f;
		m_bHadGround = false;
		m_DrainTarget = null;
		m_bLivreFreeStarted = false;
		DoesLivreFree = false;
		vSetState(EStateMachineState.Idle);
	}

	/// <summary>
	/// Puts on the saved hat, clothes and skin (the defaults, kept as saved, on a first start) once his model is in place.
	/// </summary>
	private IEnumerator Start()
	{
		Model poModel = GetComponent<Model>();
		while (poModel && !poModel.bReady())
		{
			yield return true;
		}
		vSetSkinVariant(PlayerPrefs.GetString("m_SkinVariant", ESkinColor.Default.ToString()));
		vSetClothingVariant(PlayerPrefs.GetString("m_ClothesVariant", EClothesColor.Default.ToString()));
		vSetHatVariant(PlayerPrefs.GetString("m_HatVariant", EHatType.Default.ToString()));
	}

	private void Update()
	{
		vUpdateBatVariant();

		float fDeltaTime = Time.deltaTime;
		if (fDeltaTime <= 0.0f || !SessionData.bGameReady())
		{
			return;
		}

		m_fStateTime += fDeltaTime;
		switch (m_eState)
		{
		case EStateMachineState.Idle:
			if (s_bIntroComplete)
			{
				m_Health.vReset();
				vSetState(EStateMachineState.Run);
			}
			break;
		case EStateMachineState.Run:
			vMove(fDeltaTime);
			break;
		case EStateMachineState.Attack:
			vUpdateAttack(fDeltaTime);
			break;
		case EStateMachineState.Drown:
			vUpdateDrown(fDeltaTime);
			break;
		}

		if (m_Health.bAlive())
		{
			vUpdateLivreFree(fDeltaTime);
		}
	}
	#endregion

	#region Running
	private float fGetWalkSpeed()
	{
		return Mathf.Lerp(m_WalkSpeedEasy, m_WalkSpeedHard, SessionData.fGetDifficulty());
	}

	/// <summary>
	/// One frame of running: forward along x, then onto the ground below, or falling where there is none.
	/// </summary>
	private void vMove(float fDeltaTime)
	{
		Vector3 vecPosition = m_Transform.position;
		vecPosition.x += fGetWalkSpeed() * fDeltaTime;
		m_Transform.position = vecPosition;
		vFall(fDeltaTime);
	}

	private void vFall(float fDeltaTime)
	{
		if (bInBatVariant())
		{
			m_fVelocityY = 0.0f;
			return;
		}

		m_Motor.vComputeGround();
		bool bGround = m_Motor.poGetLastComputedGroundCollider();
		// Until he has stood on ground once (the level may still be loading), he stays where he is.
		if (!bGround && !m_bHadGround)
		{
			return;
		}

		Vector3 vecPosition = m_Transform.position;
		m_fVelocityY += m_Gravity * fDeltaTime;
		vecPosition.y += m_fVelocityY * fDeltaTime;
		if (bGround)
		{
			float fGroundY = m_Motor.vecGetLastComputedGroundPos().y;
			if (vecPosition.y <= fGroundY)
			{
				vecPosition.y = fGroundY;
				m_fVelocityY = 0.0f;
				m_fLastGroundY = fGroundY;
				m_bHadGround = true;
			}
		}
		else if (vecPosition.y <= m_fLastGroundY - m_DrownDepth)
		{
			vecPosition.y = m_fLastGroundY - m_DrownDepth;
			m_Transform.position = vecPosition;
			vDrown();
			return;
		}
		m_Transform.position = vecPosition;
	}
	#endregion

	#region Attack
	private void vUpdateAttack(float fDeltaTime)
	{
		if (!m_DrainTarget)
		{
			// A boulder is smashed on the run.
			vMove(fDeltaTime);
			if (m_fStateTime >= m_AttackTime)
			{
				vSetState(EStateMachineState.Run);
			}
			return;
		}

		if (m_fStateTime < m_DrainTime)
		{
			return;
		}
		LeWurst poWurst = m_DrainTarget;
		m_DrainTarget = null;
		vSetState(EStateMachineState.Run);
		m_Health.vSetHealth(m_Health.fGetHealth() + m_DrainHealth);
		poWurst.bProcessEvent(EStateMachineEvent.Die);
	}
	#endregion

	#region Drown
	/// <summary>
	/// In the water: the state is set before the hurt, so a drowning that kills him leaves him Dead.
	/// </summary>
	private void vDrown()
	{
		m_fVelocityY = 0.0f;
		vSetState(EStateMachineState.Drown);

		SDamageInfo oDamageInfo = new SDamageInfo();
		oDamageInfo.m_fDamage = m_DrownDamage;
		oDamageInfo.m_poAttackerObject = gameObject;
		oDamageInfo.m_poAttackerComponent = this;
		m_Health.bGetHurt(oDamageInfo);
	}

	/// <summary>
	/// Swims on at running speed, and after m_DrownTime climbs onto the first ground found below the motor's ray start.
	/// </summary>
	private void vUpdateDrown(float fDeltaTime)
	{
		Vector3 vecPosition = m_Transform.position;
		vecPosition.x += fGetWalkSpeed() * fDeltaTime;
		m_Transform.position = vecPosition;
		if (m_fStateTime < m_DrownTime)
		{
			return;
		}

		m_Motor.vComputeGround();
		if (!m_Motor.poGetLastComputedGroundCollider())
		{
			return;
		}
		vecPosition.y = m_Motor.vecGetLastComputedGroundPos().y;
		m_Transform.position = vecPosition;
		m_fLastGroundY = vecPosition.y;
		vSetState(EStateMachineState.Run);
	}
	#endregion

	#region Death
	/// <summary>
	/// Waits for the mob to catch him and m_DeathTime more, then brings up the AAR scene and disables this one.
	/// </summary>
	private IEnumerator vEndRun()
	{
		AudioManager.vPlayGameOverStinger();

		ChaseManager poChaseManager = ChaseManager.poGetInstance();
		while (poChaseManager && !poChaseManager.bIsCaught())
		{
			yield return true;
		}
		yield return new WaitForSeconds(m_DeathTime);

		vOnPreDisable();
		if (SceneManager.isSceneLoaded("AAR"))
		{
			SceneManager.EnableScene("AAR");
		}
		else
		{
			SceneManager.LoadScene("AAR");
		}
		if (CameraManager.Instance())
		{
			CameraManager.Instance().SetActiveCamera("Menu Camera");
		}
		SceneManager.DisableScene("Gameplay");
	}
	#endregion

	#region Bat
	/// <summary>
	/// Shows his "Bat" variant while the Bat power-up lasts.
	/// </summary>
	private void vUpdateBatVariant()
	{
		bool bBat = bInBatVariant();
		if (bBat == m_bBatVariantShown)
		{
			return;
		}
		m_bBatVariantShown = bBat;
		Variant poVariant = VariantList.poGetVariant(gameObject, "Bat");
		if (poVariant == null)
		{
			return;
		}
		if (bBat)
		{
			poVariant.vActivate();
		}
		else
		{
			poVariant.vDeactivate();
		}
	}
	#endregion

	#region Livre Free
	private void vUpdateLivreFree(float fDeltaTime)
	{
		if (!DoesLivreFree)
		{
			return;
		}
		if (!m_bLivreFreeStarted)
		{
			m_bLivreFreeStarted = true;
			m_fLivreFreeRemaining = m_LivreFreeTime;
			Coin.m_ForceMagnet = true;
		}

		float fBefore = m_fLivreFreeRemaining;
		m_fLivreFreeRemaining -= fDeltaTime;
		if (fBefore > m_LivreFreeCountdownTime && m_fLivreFreeRemaining <= m_LivreFreeCountdownTime && HUD.poGetInstance())
		{
			HUD.poGetInstance().vStartLivreFreeCountdown();
		}
		if (m_fLivreFreeRemaining <= 0.0f)
		{
			m_bLivreFreeStarted = false;
			DoesLivreFree = false;
			Coin.m_ForceMagnet = false;
		}
	}
	#endregion

	#region Helpers
	private void vSetState(EStateMachineState eState)
	{
		m_eState = eState;
		m_fStateTime = 0.0f;

		if (!m_Animation)
		{
			m_Animation = GetComponentInChildren<Animation>();
		}
		if (!m_Animation)
		{
			return;
		}
		bool bOnce = (eState == EStateMachineState.Attack || eState == EStateMachineState.Dead);
		AnimationFunctions.bPlay(m_Animation, m_Animation.GetClip(eState.ToString()), m_AnimationEventList, bOnce ? WrapMode.Once : WrapMode.Loop, m_CrossFadeTime);
	}

	private static void vSetHUDCameraEnabled(bool bEnabled)
	{
		if (s_poSingleton && s_poSingleton.m_HUDCamera)
		{
			s_poSingleton.m_HUDCamera.enabled = bEnabled;
		}
	}

	/// <summary>
	/// Shows the named variant of his VariantList in place of the one shown before in that slot (hat, clothes, skin).
	/// </summary>
	private void vSetVariant(ref string rszCurrent, string szVariant)
	{
		if (!string.IsNullOrEmpty(rszCurrent) && rszCurrent != szVariant)
		{
			Variant poOld = VariantList.poGetVariant(gameObject, rszCurrent);
			if (poOld != null)
			{
				poOld.vDeactivate();
			}
		}
		Variant poNew = VariantList.poGetVariant(gameObject, szVariant);
		if (poNew != null)
		{
			poNew.vActivate();
		}
		rszCurrent = szVariant;
	}
	#endregion
}
