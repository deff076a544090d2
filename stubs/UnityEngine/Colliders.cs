// Stand-in for Unity 4's UnityEngine.Collider, BoxCollider, SphereCollider, CapsuleCollider and Rigidbody: shapes kept as
// plain data whose world bounds (axis-aligned) feed the Physics queries and triggers; no simulation.
using System;

namespace UnityEngine
{
	public class Collider : Component
	{
		[SerializeField] private bool m_bEnabled = true;
		[SerializeField] private bool m_bIsTrigger;

		public bool enabled { get { return m_bEnabled; } set { m_bEnabled = value; } }
		public bool isTrigger { get { return m_bIsTrigger; } set { m_bIsTrigger = value; } }

		// The Rigidbody on this object or the nearest one above it.
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform poTransform = transform; poTransform != null; poTransform = poTransform.parent)
				{
					Rigidbody poBody = poTransform.GetComponent<Rigidbody>();
					if (poBody != null)
					{
						return poBody;
					}
				}
				return null;
			}
		}

		public virtual Bounds bounds { get { return oGetWorldBounds(Vector3.zero, Vector3.zero); } }

		// World axis-aligned box around a box given in this object's local space (position, rotation, lossy scale).
		protected Bounds oGetWorldBounds(Vector3 vecLocalCenter, Vector3 vecLocalSize)
		{
			Transform poTransform = transform;
			Quaternion qRotation = poTransform.rotation;
			Vector3 vecScale = poTransform.lossyScale;
			Vector3 vecHalf = Vector3.Scale(vecLocalSize * 0.5f, vecScale);
			Vector3 vecCenter = poTransform.position + qRotation * Vector3.Scale(vecLocalCenter, vecScale);
			Vector3 vecExtents = vecAbs(qRotation * new Vector3(vecHalf.x, 0f, 0f)) + vecAbs(qRotation * new Vector3(0f, vecHalf.y, 0f)) + vecAbs(qRotation * new Vector3(0f, 0f, vecHalf.z));
			return new Bounds(vecCenter, vecExtents * 2f);
		}

		private static Vector3 vecAbs(Vector3 vecV)
		{
			return new Vector3(Math.Abs(vecV.x), Math.Abs(vecV.y), Math.Abs(vecV.z));
		}
	}

	public class BoxCollider : Collider
	{
		[SerializeField] private Vector3 m_vecCenter = Vector3.zero;
		[SerializeField] private Vector3 m_vecSize = Vector3.one;

		public Vector3 center { get { return m_vecCenter; } set { m_vecCenter = value; } }
		public Vector3 size { get { return m_vecSize; } set { m_vecSize = value; } }

		public override Bounds bounds { get { return oGetWorldBounds(m_vecCenter, m_vecSize); } }
	}

	public class SphereCollider : Collider
	{
		[SerializeField] private Vector3 m_vecCenter = Vector3.zero;
		[SerializeField] private float m_fRadius = 0.5f;

		// The radius grows with the largest axis of the lossy scale, as in Unity.
		public override Bounds bounds
		{
			get
			{
				Vector3 vecScale = transform.lossyScale;
				float fRadius = m_fRadius * Math.Max(Math.Abs(vecScale.x), Math.Max(Math.Abs(vecScale.y), Math.Abs(vecScale.z)));
				Vector3 vecCenter = transform.position + transform.rotation * Vector3.Scale(m_vecCenter, vecScale);
				return new Bounds(vecCenter, new Vector3(fRadius, fRadius, fRadius) * 2f);
			}
		}
	}

	public class CapsuleCollider : Collider
	{
		[SerializeField] private Vector3 m_vecCenter = Vector3.zero;
		[SerializeField] private float m_fRadius = 0.5f;
		[SerializeField] private float m_fHeight = 2f;
		[SerializeField] private int m_nDirection = 1;

		public Vector3 center { get { return m_vecCenter; } set { m_vecCenter = value; } }
		public float radius { get { return m_fRadius; } set { m_fRadius = value; } }

		public override Bounds bounds
		{
			get
			{
				Vector3 vecSize = new Vector3(m_fRadius, m_fRadius, m_fRadius) * 2f;
				vecSize[m_nDirection] = Math.Max(m_fHeight, m_fRadius * 2f);
				return oGetWorldBounds(m_vecCenter, vecSize);
			}
		}
	}

	public class Rigidbody : Component
	{
		// Not serialized in Unity either: a copy starts detecting collisions.
		private bool m_bDetectCollisions = true;

		// When false, this body's colliders take no part in triggers.
		public bool detectCollisions { get { return m_bDetectCollisions; } set { m_bDetectCollisions = value; } }
	}
}
