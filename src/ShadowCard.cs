using UnityEngine;
using System.Collections;

// Component to allow a character to display a shadow card.
public class ShadowCard : MonoBehaviour
{
    private const float c_fOrientLerp = 10.0f;

    public string m_ShadowPrefab;
    public Vector3 m_Offset;
    public float m_MinScaleMultiplier;
    public float m_MinScaleHeight;

    public Vector3 m_Scale = new Vector3(1.0f, 1.0f, 1.0f);
    private Transform m_Transform;
    private Transform m_ShadowTransform;
    private BatsCharacterMotor m_Motor;
    private Vector3 m_Normal = Vector3.up;
    private Quaternion m_InitialRotation;

    // Store the transform.
    void Awake()
    {
        m_Transform = transform;
        m_Motor = gameObject.GetComponent<BatsCharacterMotor>();
    }
    // Start updating the shadow position.
    void OnEnable()
    {
        // Resets the smoothed normal so a reused shadow does not tilt from its last ground.
        m_Normal = Vector3.up;
        StartCoroutine(vUpdate());
    }
    // Recycle the shadow object.
    void OnDisable()
    {
        // Only returns the shadow if it is still live, so it is not recycled twice.
        if (m_ShadowTransform &&
            m_ShadowTransform.gameObject.activeInHierarchy)
        {
            Recycler.vRecycle(m_ShadowTransform);
        }
        m_ShadowTransform = null;
    }

    public void vSetPosition(Vector3 vecPosition)
    {
        // Throws if no shadow was obtained.
        if (m_ShadowTransform.position != vecPosition)
        {
            m_ShadowTransform.position = vecPosition;
        }
    }

    private IEnumerator vUpdate()
    {
        // Wait for the Recycler to be ready.
        while (!Recycler.bReady())
        {
            yield return true;
        }
        // One more frame after the Recycler is ready before asking it for an object.
        yield return true;

        // Grab a shadow object, or (if some of them are in use) silently discard this one.
        m_ShadowTransform = null;
        Transform poShadowTransform = Recycler.poGetObject(m_ShadowPrefab, m_Transform.position + m_Offset, m_Transform.rotation, m_Transform);
        if (poShadowTransform)
        {
            m_ShadowTransform = poShadowTransform;
            m_ShadowTransform.localScale = m_Scale;
            m_InitialRotation = m_ShadowTransform.rotation;
        }

        // The loop ends once the shadow is lost, such as after OnDisable clears it.
        while (m_ShadowTransform)
        {
            // Update the shadow position and rotation every frame,
            //  but not before the motor has a ground raycast result to report
            Vector3 vecPosition = m_Transform.position;
            if (m_Motor)
            {
                if (m_Motor.poGetLastComputedGroundCollider())
                {
                    vecPosition.y = m_Motor.vecGetLastComputedGroundPos().y;
                    vecPosition += m_Offset;

                    // Lerp the normal to smooth things out, and contain any weirdness.
                    m_Normal = Vector3.Lerp(m_Normal, m_Motor.vecGetLastComputedGroundNormal(), c_fOrientLerp * Time.deltaTime);
                    Quaternion oRotation = Quaternion.FromToRotation(Vector3.up, m_Normal);
                    // Compares without the initial rotation, so this is usually true and the
                    // rotation is set every frame.
                    if (m_ShadowTransform.rotation != oRotation)
                    {
                        m_ShadowTransform.rotation = oRotation * m_InitialRotation;
                    }
                }
                else
                {
                    // Without ground data the shadow keeps its last height and only follows
                    // horizontally.
                    vecPosition.y = m_ShadowTransform.position.y;
                    vecPosition.x += m_Offset.x;
                    vecPosition.z += m_Offset.z;
                }

                if (m_ShadowTransform.position != vecPosition)
                {
                    m_ShadowTransform.position = vecPosition;
                }
            }

            // Scale the shadow object according to distance to the ground.
            Vector3 vecScale = m_Scale * 1.0f;
            if (m_MinScaleHeight > 0.0f)
            {
                // Example: height 2 above the shadow with m_MinScaleHeight 4 gives 0.5, halfway
                // between full scale and the minimum; at 4 or more it reaches the minimum.
                float fScalePercent = 1.0f - Mathf.Clamp((m_Transform.position.y - vecPosition.y) / m_MinScaleHeight, 0.0f, 1.0f);
                vecScale = Vector3.Lerp(m_Scale * m_MinScaleMultiplier, m_Scale, fScalePercent);
            }
            if (m_ShadowTransform.localScale != vecScale)
            {
                m_ShadowTransform.localScale = vecScale;
            }

            yield return true;
        }
    }
}
