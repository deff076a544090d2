using UnityEngine;

/// <summary>
/// The ground under a character. Every frame a ray goes straight down from a little above the character's feet on the
/// ground layers; the nearest solid collider it meets, other than the character's own, is kept with its point and
/// normal for whoever asks (ShadowCard places its shadow there, LeVamp stands on it). No hit means no ground.
/// </summary>
public class BatsCharacterMotor : MonoBehaviour
{
	public LayerMask m_GroundLayers = -1;
	/// <summary>
	/// How far above the feet the ray starts: ground that rises this much is still found below.
	/// </summary>
	public float m_RaycastHeight = 2.0f;
	/// <summary>
	/// How far below the feet ground is looked for.
	/// </summary>
	public float m_RaycastDistance = 50.0f;

	private Transform m_Transform;
	private Collider m_GroundCollider;
	private Vector3 m_vecGroundPos = Vector3.zero;
	private Vector3 m_vecGroundNormal = Vector3.up;

	public Collider poGetLastComputedGroundCollider()
	{
		return m_GroundCollider;
	}

	public Vector3 vecGetLastComputedGroundPos()
	{
		return m_vecGroundPos;
	}

	public Vector3 vecGetLastComputedGroundNormal()
	{
		return m_vecGroundNormal;
	}

	private void Awake()
	{
		m_Transform = transform;
	}

	private void OnEnable()
	{
		m_GroundCollider = null;
	}

	private void Update()
	{
		vComputeGround();
	}

	/// <summary>
	/// Casts the ray now, so a character that has just moved can ask about the ground at its new place.
	/// </summary>
	public void vComputeGround()
	{
		Vector3 vecStart = m_Transform.position + Vector3.up * m_RaycastHeight;
		RaycastHit[] aoHits = Physics.RaycastAll(vecStart, Vector3.down, m_RaycastHeight + m_RaycastDistance, m_GroundLayers);

		m_GroundCollider = null;
		float fNearest = Mathf.Infinity;
		for (int nHit = 0; nHit < aoHits.Length; nHit++)
		{
			Collider poCollider = aoHits[nHit].collider;
			if (!poCollider || poCollider.isTrigger || aoHits[nHit].distance >= fNearest || bIsOwnCollider(poCollider))
			{
				continue;
			}
			fNearest = aoHits[nHit].distance;
			m_GroundCollider = poCollider;
			m_vecGroundPos = aoHits[nHit].point;
			m_vecGroundNormal = aoHits[nHit].normal;
		}
	}

	private bool bIsOwnCollider(Collider poCollider)
	{
		for (Transform poTransform = poCollider.transform; poTransform; poTransform = poTransform.parent)
		{
			if (poTransform == m_Transform)
			{
				return true;
			}
		}
		return false;
	}
}
