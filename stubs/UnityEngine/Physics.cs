// Stand-in for Unity 4's UnityEngine.Physics, RaycastHit and LayerMask: ray and capsule queries against the colliders'
// world bounds (axis-aligned boxes), and trigger enter/stay/exit messages between overlapping colliders, once a frame
// (colliders on layers set to ignore each other, as in the project's collision matrix, do not meet).
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public struct RaycastHit
	{
		private Collider m_Collider;
		private Vector3 m_vecPoint;
		private Vector3 m_vecNormal;
		private float m_fDistance;

		internal RaycastHit(Collider poCollider, Vector3 vecPoint, Vector3 vecNormal, float fDistance)
		{
			m_Collider = poCollider;
			m_vecPoint = vecPoint;
			m_vecNormal = vecNormal;
			m_fDistance = fDistance;
		}

		public Collider collider { get { return m_Collider; } }
		public Transform transform { get { return m_Collider != null ? m_Collider.transform : null; } }
		public Vector3 point { get { return m_vecPoint; } }
		public Vector3 normal { get { return m_vecNormal; } }
		public float distance { get { return m_fDistance; } }
	}

	public struct LayerMask
	{
		private int m_nMask;

		public static implicit operator int(LayerMask oMask)
		{
			return oMask.m_nMask;
		}

		public static implicit operator LayerMask(int nMask)
		{
			LayerMask oMask = new LayerMask();
			oMask.m_nMask = nMask;
			return oMask;
		}
	}

	public static class Physics
	{
		public const int IgnoreRaycastLayer = 1 << 2;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

		// Trigger pairs that overlapped last frame.
		private static HashSet<ColliderPair> s_aoTouching = new HashSet<ColliderPair>();
		// The project's layer collision matrix: bit n of entry m set when layers m and n do not meet.
		private static int[] s_anIgnoredLayers = new int[32];

		public static void IgnoreLayerCollision(int nLayer1, int nLayer2, bool bIgnore = true)
		{
			s_anIgnoredLayers[nLayer1] = bIgnore ? s_anIgnoredLayers[nLayer1] | (1 << nLayer2) : s_anIgnoredLayers[nLayer1] & ~(1 << nLayer2);
			s_anIgnoredLayers[nLayer2] = bIgnore ? s_anIgnoredLayers[nLayer2] | (1 << nLayer1) : s_anIgnoredLayers[nLayer2] & ~(1 << nLayer1);
		}

		// Hits sorted nearest first. As in Unity, a ray starting inside a collider does not hit it.
		public static RaycastHit[] RaycastAll(Vector3 vecOrigin, Vector3 vecDirection, float fDistance = float.PositiveInfinity, int nLayerMask = DefaultRaycastLayers)
		{
			Ray oRay = new Ray(vecOrigin, vecDirection);
			return aoSweep(oRay.origin, Vector3.zero, oRay.direction, fDistance, nLayerMask, false);
		}

		// The capsule is taken as the box around its two end spheres, swept along the direction. Colliders it overlaps
		// at the start are hit at distance 0.
		public static RaycastHit[] CapsuleCastAll(Vector3 vecPoint1, Vector3 vecPoint2, float fRadius, Vector3 vecDirection, float fDistance = float.PositiveInfinity, int nLayerMask = DefaultRaycastLayers)
		{
			Vector3 vecRadius = new Vector3(fRadius, fRadius, fRadius);
			Vector3 vecMin = Vector3.Min(vecPoint1, vecPoint2) - vecRadius;
			Vector3 vecMax = Vector3.Max(vecPoint1, vecPoint2) + vecRadius;
			return aoSweep((vecMin + vecMax) * 0.5f, (vecMax - vecMin) * 0.5f, vecDirection.normalized, fDistance, nLayerMask, true);
		}

		// Moves a box (a point when vecHalfSize is zero) from vecOrigin along the unit vecDirection, up to fDistance, and
		// returns every collider box it meets, nearest first.
		private static RaycastHit[] aoSweep(Vector3 vecOrigin, Vector3 vecHalfSize, Vector3 vecDirection, float fDistance, int nLayerMask, bool bHitInside)
		{
			List<RaycastHit> aoHits = new List<RaycastHit>();
			foreach (Collider oCollider in aoGetLiveColliders())
			{
				if ((nLayerMask & (1 << oCollider.gameObject.layer)) == 0)
				{
					continue;
				}
				Bounds oBounds = oCollider.bounds;
				Vector3 vecMin = oBounds.min - vecHalfSize;
				Vector3 vecMax = oBounds.max + vecHalfSize;
				float fEnter;
				int nAxis;
				if (!bRayBox(vecOrigin, vecDirection, vecMin, vecMax, out fEnter, out nAxis) || fEnter > fDistance)
				{
					continue;
				}
				if (fEnter < 0f)
				{
					if (!bHitInside)
					{
						continue;
					}
					aoHits.Add(new RaycastHit(oCollider, Vector3.zero, -vecDirection, 0f));
					continue;
				}
				Vector3 vecNormal = Vector3.zero;
				vecNormal[nAxis] = vecDirection[nAxis] > 0f ? -1f : 1f;
				Vector3 vecPoint = vecOrigin + vecDirection * fEnter;
				aoHits.Add(new RaycastHit(oCollider, Vector3.Min(Vector3.Max(vecPoint, oBounds.min), oBounds.max), vecNormal, fEnter));
			}
			aoHits.Sort((oA, oB) => oA.distance.CompareTo(oB.distance));
			return aoHits.ToArray();
		}

		// Slab test. fEnter is the distance where the ray enters the box (negative when it starts inside), nAxis the axis
		// of the entered face.
		private static bool bRayBox(Vector3 vecOrigin, Vector3 vecDirection, Vector3 vecMin, Vector3 vecMax, out float fEnter, out int nAxis)
		{
			fEnter = float.NegativeInfinity;
			nAxis = 0;
			float fExit = float.PositiveInfinity;
			for (int nIndex = 0; nIndex < 3; nIndex++)
			{
				float fOrigin = vecOrigin[nIndex];
				float fDir = vecDirection[nIndex];
				if (Math.Abs(fDir) < 1e-8f)
				{
					if (fOrigin < vecMin[nIndex] || fOrigin > vecMax[nIndex])
					{
						return false;
					}
					continue;
				}
				float fT1 = (vecMin[nIndex] - fOrigin) / fDir;
				float fT2 = (vecMax[nIndex] - fOrigin) / fDir;
				if (fT1 > fT2)
				{
					float fSwap = fT1;
					fT1 = fT2;
					fT2 = fSwap;
				}
				if (fT1 > fEnter)
				{
					fEnter = fT1;
					nAxis = nIndex;
				}
				fExit = Math.Min(fExit, fT2);
				if (fEnter > fExit)
				{
					return false;
				}
			}
			return fExit >= 0f;
		}

		// Enabled colliders on objects active in hierarchy.
		private static List<Collider> aoGetLiveColliders()
		{
			List<Collider> aoColliders = Engine.ListActive<Collider>();
			aoColliders.RemoveAll(oCollider => !oCollider.enabled);
			return aoColliders;
		}

		// Called by the engine once a frame: OnTriggerEnter the first frame two colliders overlap, OnTriggerStay while
		// they do, OnTriggerExit when they stop or one is disabled, deactivated or destroyed. A pair counts when at least
		// one is a trigger and at least one has a Rigidbody (Unity's rule); colliders of one Rigidbody do not meet.
		internal static void vStep()
		{
			List<Collider> aoColliders = aoGetLiveColliders();
			aoColliders.RemoveAll(oCollider => oCollider.attachedRigidbody != null && !oCollider.attachedRigidbody.detectCollisions);
			Bounds[] aoBounds = new Bounds[aoColliders.Count];
			Rigidbody[] aoBodies = new Rigidbody[aoColliders.Count];
			for (int nIndex = 0; nIndex < aoColliders.Count; nIndex++)
			{
				aoBounds[nIndex] = aoColliders[nIndex].bounds;
				aoBodies[nIndex] = aoColliders[nIndex].attachedRigidbody;
			}

			HashSet<ColliderPair> aoNow = new HashSet<ColliderPair>();
			List<ColliderPair> aoEntered = new List<ColliderPair>();
			List<ColliderPair> aoStaying = new List<ColliderPair>();
			for (int nA = 0; nA < aoColliders.Count; nA++)
			{
				for (int nB = nA + 1; nB < aoColliders.Count; nB++)
				{
					if (!aoColliders[nA].isTrigger && !aoColliders[nB].isTrigger)
					{
						continue;
					}
					if ((aoBodies[nA] == null && aoBodies[nB] == null) || aoBodies[nA] == aoBodies[nB])
					{
						continue;
					}
					if ((s_anIgnoredLayers[aoColliders[nA].gameObject.layer] & (1 << aoColliders[nB].gameObject.layer)) != 0 || !aoBounds[nA].Intersects(aoBounds[nB]))
					{
						continue;
					}
					ColliderPair oPair = new ColliderPair(aoColliders[nA], aoColliders[nB]);
					aoNow.Add(oPair);
					(s_aoTouching.Contains(oPair) ? aoStaying : aoEntered).Add(oPair);
				}
			}
			List<ColliderPair> aoExited = new List<ColliderPair>();
			foreach (ColliderPair oPair in s_aoTouching)
			{
				if (!aoNow.Contains(oPair))
				{
					aoExited.Add(oPair);
				}
			}
			s_aoTouching = aoNow;

			foreach (ColliderPair oPair in aoExited)
			{
				oPair.vSend("OnTriggerExit");
			}
			foreach (ColliderPair oPair in aoEntered)
			{
				oPair.vSend("OnTriggerEnter");
			}
			foreach (ColliderPair oPair in aoStaying)
			{
				oPair.vSend("OnTriggerStay");
			}
		}

		internal static void vReset()
		{
			s_aoTouching = new HashSet<ColliderPair>();
			s_anIgnoredLayers = new int[32];
		}

		// An unordered pair of colliders, compared by reference.
		private struct ColliderPair : IEquatable<ColliderPair>
		{
			private Collider m_A;
			private Collider m_B;

			public ColliderPair(Collider poA, Collider poB)
			{
				m_A = poA;
				m_B = poB;
			}

			public bool Equals(ColliderPair oOther)
			{
				return (ReferenceEquals(m_A, oOther.m_A) && ReferenceEquals(m_B, oOther.m_B)) || (ReferenceEquals(m_A, oOther.m_B) && ReferenceEquals(m_B, oOther.m_A));
			}

			public override bool Equals(object poOther)
			{
				return poOther is ColliderPair && Equals((ColliderPair)poOther);
			}

			public override int GetHashCode()
			{
				return RuntimeHelpers.GetHashCode(m_A) ^ RuntimeHelpers.GetHashCode(m_B);
			}

			// Each side's object hears about the other collider; so does the object of its Rigidbody when that is
			// another object. Objects destroyed or inactive by now hear nothing.
			public void vSend(string szMessage)
			{
				vSendTo(m_A, m_B, szMessage);
				vSendTo(m_B, m_A, szMessage);
			}

			private static void vSendTo(Collider poReceiver, Collider poOther, string szMessage)
			{
				if (poReceiver == null)
				{
					return;
				}
				GameObject poObject = poReceiver.gameObject;
				if (poObject == null || !poObject.activeInHierarchy)
				{
					return;
				}
				Rigidbody poBody = poReceiver.attachedRigidbody;
				poObject.SendMessage(szMessage, poOther, SendMessageOptions.DontRequireReceiver);
				if (poBody != null && poBody.gameObject != poObject && poBody.gameObject.activeInHierarchy)
				{
					poBody.gameObject.SendMessage(szMessage, poOther, SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}
}
