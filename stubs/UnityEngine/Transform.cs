// Stand-in for Unity 4's UnityEngine.Transform: position, rotation and scale in a parent/child hierarchy.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Vector3 m_vecLocalPosition = Vector3.zero;
		internal Quaternion m_qLocalRotation = Quaternion.identity;
		internal Vector3 m_vecLocalScale = Vector3.one;
		internal List<Transform> m_listChildren = new List<Transform>();
		private Transform m_poParent;

		internal Transform()
		{
		}

		// ---- local and world values ----

		public Vector3 localPosition { get { return m_vecLocalPosition; } set { m_vecLocalPosition = value; } }
		public Quaternion localRotation { get { return m_qLocalRotation; } set { m_qLocalRotation = value; } }
		public Vector3 localScale { get { return m_vecLocalScale; } set { m_vecLocalScale = value; } }

		public Vector3 position
		{
			get { return ReferenceEquals(m_poParent, null) ? m_vecLocalPosition : m_poParent.TransformPoint(m_vecLocalPosition); }
			set { m_vecLocalPosition = ReferenceEquals(m_poParent, null) ? value : m_poParent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return ReferenceEquals(m_poParent, null) ? m_qLocalRotation : m_poParent.rotation * m_qLocalRotation; }
			set { m_qLocalRotation = ReferenceEquals(m_poParent, null) ? value : Quaternion.Inverse(m_poParent.rotation) * value; }
		}

		// Product of the scales up the chain (ignores skew from rotated, non-uniform parents).
		public Vector3 lossyScale
		{
			get { return ReferenceEquals(m_poParent, null) ? m_vecLocalScale : Vector3.Scale(m_poParent.lossyScale, m_vecLocalScale); }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 right { get { return rotation * Vector3.right; } }

		public Vector3 TransformPoint(Vector3 vecPoint)
		{
			Vector3 vecInParent = m_vecLocalPosition + m_qLocalRotation * Vector3.Scale(m_vecLocalScale, vecPoint);
			return ReferenceEquals(m_poParent, null) ? vecInParent : m_poParent.TransformPoint(vecInParent);
		}

		public Vector3 InverseTransformPoint(Vector3 vecPoint)
		{
			Vector3 vecInParent = ReferenceEquals(m_poParent, null) ? vecPoint : m_poParent.InverseTransformPoint(vecPoint);
			return vecDivide(Quaternion.Inverse(m_qLocalRotation) * (vecInParent - m_vecLocalPosition), m_vecLocalScale);
		}

		private static Vector3 vecDivide(Vector3 vecA, Vector3 vecB)
		{
			return new Vector3(vecB.x != 0f ? vecA.x / vecB.x : 0f, vecB.y != 0f ? vecA.y / vecB.y : 0f, vecB.z != 0f ? vecA.z / vecB.z : 0f);
		}

		// ---- hierarchy ----

		// Unity 4 setter: the world position, rotation and scale stay as they were.
		public Transform parent
		{
			get { return m_poParent; }
			set { vSetParent(value, true); }
		}

		internal void vSetParent(Transform poNewParent, bool bKeepWorld)
		{
			if (ReferenceEquals(poNewParent, m_poParent))
			{
				return;
			}
			for (Transform poNode = poNewParent; !ReferenceEquals(poNode, null); poNode = poNode.m_poParent)
			{
				if (ReferenceEquals(poNode, this))
				{
					Debug.LogError("Cannot make '" + name + "' a child of itself or of its own child.");
					return;
				}
			}
			Vector3 vecPosition = position;
			Quaternion qRotation = rotation;
			Vector3 vecScale = lossyScale;
			bool bWasActive = gameObject.activeInHierarchy;
			if (!ReferenceEquals(m_poParent, null))
			{
				m_poParent.m_listChildren.Remove(this);
			}
			m_poParent = poNewParent;
			if (!ReferenceEquals(poNewParent, null))
			{
				poNewParent.m_listChildren.Add(this);
			}
			if (bKeepWorld)
			{
				position = vecPosition;
				rotation = qRotation;
				m_vecLocalScale = ReferenceEquals(m_poParent, null) ? vecScale : vecDivide(vecScale, m_poParent.lossyScale);
			}
			if (gameObject.activeInHierarchy != bWasActive)
			{
				gameObject.vPropagateActive(!bWasActive);
			}
		}

		public Transform root
		{
			get
			{
				Transform poNode = this;
				while (!ReferenceEquals(poNode.m_poParent, null))
				{
					poNode = poNode.m_poParent;
				}
				return poNode;
			}
		}

		public int childCount { get { return m_listChildren.Count; } }

		public Transform GetChild(int nIndex)
		{
			// An index out of range throws the list's ArgumentOutOfRangeException here; Unity
			// throws a UnityException saying the transform child is out of bounds.
			return m_listChildren[nIndex];
		}

		// "a/b/c": a path of child names (inactive children included).
		public Transform Find(string szPath)
		{
			Transform poNode = this;
			foreach (string szName in szPath.Split('/'))
			{
				Transform poNext = null;
				foreach (Transform poChild in poNode.m_listChildren)
				{
					if (poChild.name == szName)
					{
						poNext = poChild;
						break;
					}
				}
				if (poNext == null)
				{
					return null;
				}
				poNode = poNext;
			}
			return poNode;
		}

		public Transform FindChild(string szPath)
		{
			return Find(szPath);
		}

		// Enumerates the children (a copy, so reparenting inside the loop is safe).
		public IEnumerator GetEnumerator()
		{
			// Unity's enumerator reads the live children by index as it goes, so the two can
			// differ when children are added or removed during a loop.
			return m_listChildren.ToArray().GetEnumerator();
		}
	}
}
