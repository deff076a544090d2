/*
 * Moves a camera rig so it follows a target horizontally at a fixed x offset, while its height
 * eases toward a fixed yOffset, using per-axis SmoothDamp in Update. Enabling snaps the rig onto
 * the target and plays the child "ResetCamera" animation. Disabling puts the rig and its child
 * camera back to the poses captured in Awake. Callers can steer the follow speed by setting a
 * desired smooth time, which Update approaches gradually, or put back the inspector value.
 */
using UnityEngine;

public class BatsGameplayCamera : MonoBehaviour {
    
    private Transform m_CameraTransform;
    private Vector3 m_OriginalCameraPosition;
    private Quaternion m_OriginalCameraRotation;
    private Vector3 m_OriginalThisPosition;
    private Quaternion m_OriginalThisRotation;
    private float m_OriginalSmoothTime;
    private Animation m_Animation;
    /// <summary>
    /// A negative value means no easing target. vSetDesiredSmoothTime sets it, and nothing here
    /// sets it back to negative.
    /// </summary>
    private float m_DesiredSmoothTime = -1f;
    private bool m_GameplayActive;

    public Transform target;
    public float smoothTime = 0.3f;
    public float xOffset;
    public float yOffset;
	
    private Transform thisTransform;
    private Vector2 velocity;
    private bool bInitialized;

    void Awake() {
        thisTransform = transform;
        Camera cam = thisTransform.GetComponentInChildren<Camera>();
        if (cam) {
            m_CameraTransform = cam.transform;
            m_OriginalCameraPosition = m_CameraTransform.position;
            m_OriginalCameraRotation = m_CameraTransform.rotation;
        }
        m_OriginalThisPosition = thisTransform.position;
        m_OriginalThisRotation = thisTransform.rotation;
        m_OriginalSmoothTime = this.smoothTime;
        m_Animation = this.thisTransform.GetComponentInChildren<Animation>();
    }
	
    /// <summary>
    /// Sets bInitialized before calling SetFollowTarget, so the nested call skips its own OnEnable
    /// call instead of recursing. bInitialized stays true from then on, since nothing here clears
    /// it.
    /// </summary>
    void OnEnable() {  
        bInitialized = true;
        if (target != null) {
            SetFollowTarget(target);
        }
        m_Animation.Play("ResetCamera");
    }
	
    void OnDisable() {
        thisTransform.position = m_OriginalThisPosition;
        thisTransform.rotation = m_OriginalThisRotation;

        if (m_CameraTransform) {
            m_CameraTransform.position = m_OriginalCameraPosition;
            m_CameraTransform.rotation = m_OriginalCameraRotation;
        }
    }
    
    public void vBeginGameplay() {
        m_GameplayActive = true;
    }

    public bool bGetGameplayActive() {
        return m_GameplayActive;
    }
	
    /// <summary>
    /// Snaps at once rather than easing: x becomes the target's x plus xOffset, and y becomes
    /// yOffset itself, not relative to the target; z is kept. A null target stops following without
    /// moving the rig. Calling this before the component was ever enabled runs OnEnable first.
    /// </summary>
    public void SetFollowTarget(Transform newTarget) {
        if (newTarget) {
            if (!bInitialized) {
                OnEnable();
            }
			
            Vector3 position = thisTransform.position;
            position.x = newTarget.position.x + xOffset; 
            position.y = yOffset;
            thisTransform.position = position;
        }
        target = newTarget;
    }
    
    void Update() {
        if (target != null) {
            // Each frame, smoothTime moves a fraction deltaTime*2 of the remaining gap. At 60 fps,
            // 0.3 heading toward 1 becomes 0.3 + 0.7 * 0.0333 ≈ 0.323.
            if (m_DesiredSmoothTime >= 0f) {
                smoothTime = Mathf.Lerp(smoothTime, m_DesiredSmoothTime, Time.deltaTime * 2f);
            }
            
            Vector3 position = thisTransform.position;
            position.x = Mathf.SmoothDamp(thisTransform.position.x, target.position.x + xOffset, ref velocity.x, smoothTime);
            // Height eases toward yOffset whatever the target's height is.
            position.y = Mathf.SmoothDamp(thisTransform.position.y, yOffset, ref velocity.y, smoothTime);
            thisTransform.position = position;        
        }
    }
    
    public void vRestoreSmoothTime() {
        // Leaves m_DesiredSmoothTime as it is, so if that is non-negative, Update resumes easing
        // away from the restored value.
        smoothTime = m_OriginalSmoothTime;
    }
    
    public void vSetDesiredSmoothTime(float fDesiredSmoothTime) {
        m_DesiredSmoothTime = fDesiredSmoothTime;
    }
}
