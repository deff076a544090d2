/*
 * Tracks up to five touch fingers in slots and, each frame, casts a capsule along each held
 * finger's camera ray. It finds the nearest ITouchable component at or above each hit. Update
 * clears per-frame hit flags, assigns slots to new finger IDs, then calls vUpdateFinger for every
 * slot. vUpdateFinger reports hits through vHandleTouchable, then passes every slot that was not
 * hit back through it, which sends exit, and release if the finger is up. Each finger tracks up to
 * ten touchables and gets enter, press, hold, exit and release callbacks. Press and swipe effects
 * are spawned by coroutines one frame later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Casts rays from finger positions and lets objects know when they are touched.
/// </summary>
public class TouchRaycast : MonoBehaviour
{
#region Data classes and enums

	/// <summary>
	/// One tracked touchable for a finger. A null m_Touchable marks the slot as free;
	/// m_EnterPosition is the pixel position at enter, and m_HoldTime sums deltaTime over the
	/// frames it was hit.
	/// </summary>
	[System.Serializable]
	private class STouchableData
	{
		public GameObject m_GameObject;
		public Transform m_Transform;
		public ITouchable m_Touchable;
		public Vector2 m_EnterPosition;
		public float m_HoldTime;
		public bool m_CollidedThisFrame;

		public STouchableData()
		{
		}

		public void vReset()
		{
			m_GameObject = null;
			m_Transform = null;
			m_Touchable = null;
			m_HoldTime = 0f;
			m_CollidedThisFrame = false;
		}
	}

	/// <summary>
	/// Per-finger state. vReset keeps m_FingerID, and m_Fingers never shrinks, so a slot stays
	/// bound to the finger ID it was first given.
	/// </summary>
	private class SFingerData
	{
		private const int c_nMaxTouchables = 10;
		/// <summary>
		/// -1 means unassigned. Lookups scan only the first m_Fingers slots, so unassigned slots
		/// are never matched.
		/// </summary>
		public int m_FingerID = -1;
		public Vector2 m_ScreenPosition;
		public int m_MaxTouchables = c_nMaxTouchables;
		public STouchableData[] m_TouchableData = new STouchableData[c_nMaxTouchables];
		public bool m_PreviousFingerDown;
		public Vector3 m_PreviousRayStart;
		public Vector3 m_PreviousRayEnd;
		public Transform m_VFXSwipeTransform;

		/// <summary>
		/// Fills every touchable slot up front so later code can index them without null checks.
		/// </summary>
		public SFingerData()
		{
			for( int k = m_TouchableData.Length - 1; k >= 0; k-- )
			{
				m_TouchableData[k] = new STouchableData();
			}
		}

		public void vReset()
		{
			m_PreviousFingerDown = false;
			for( int k = m_TouchableData.Length - 1; k >= 0; k-- )
			{
				m_TouchableData[k].vReset();
			}
			m_VFXSwipeTransform = null;
		}
	}

	public enum ETouchCollisionMethod
	{
		Ray,
		Capsule,
	}

	/// <summary>
	/// Selects the camera axis along which the capsule's cylinder is laid out.
	/// </summary>
	public enum ECapsuleDirection
	{
		Forward,
		Up,
		Right,
	}

#endregion

#region Members

	private const int c_nMaxFingers = 5;
	public Treadmill m_Treadmill;
	public ETouchCollisionMethod m_CollisionMethod = ETouchCollisionMethod.Ray;
	public ECapsuleDirection m_CapsuleDirection;
	public float m_CylinderLength;
	public float m_CapsuleRadius;
	/// <summary>
	/// Used both as the length of each finger ray and as the distance each capsule is swept.
	/// </summary>
	public float m_CapsuleSweepDepth;
	public GameObject m_VFXPress;
	public float m_VFXPressCameraDistance;
	public GameObject m_VFXSwipe;
	public float m_VFXSwipeCameraDistance;
	/// <summary>
	/// Additional casts interpolated between last frame's ray and this frame's while a finger stays
	/// down, so positions in between are tested too.
	/// </summary>
	public int m_ExtraSteps;
	public GameObject m_VFXParent;
	/// <summary>
	/// Count of assigned finger slots; it only grows and is capped at c_nMaxFingers.
	/// </summary>
	private int m_Fingers;
	private bool m_RunWhilePaused = false;
	private bool m_AllowVFX = true;
	public LayerMask m_LayerMask;
	/// <summary>
	/// When set, only hits on this transform or its descendants are handled, and only slots
	/// tracking such transforms get their hit flag cleared each frame.
	/// </summary>
	private Transform m_TheOnlyAllowedTransform = null;
	private SFingerData[] m_FingerData = new SFingerData[c_nMaxFingers];
	private Transform m_VFXParentTransform = null;

	#endregion
#region Accessors
	public bool bRunWhilePaused
	{
		set
		{ m_RunWhilePaused = value; }
		get
		{ return m_RunWhilePaused; }
	}

	public bool bAllowVFX
	{
		set
		{ m_AllowVFX = value; }
		get
		{ return m_AllowVFX; }
	}

	public Transform theOnlyAllowedTransform
	{
		set
		{ m_TheOnlyAllowedTransform = value; }
		get
		{ return m_TheOnlyAllowedTransform; }
	}

#endregion

#region Monobehavior Functions
/// <summary>
/// Slots are created here, so they exist before OnEnable calls vReset.
/// </summary>
void Awake()
{
	for (int j = 0; j < c_nMaxFingers; j++)
		{
			m_FingerData[j] = new SFingerData();
		}

		if (m_VFXParent)
		{
			m_VFXParentTransform = m_VFXParent.transform;
		}
	}

	void OnEnable()
	{
		vReset();
	}
	
	/// <summary>
	/// Clears tracked touchables without sending exit callbacks, and restores the three settings to
	/// their defaults on every enable.
	/// </summary>
	private void vReset()
	{
		for( int k = 0; k < m_Fingers; k++ )
		{
			m_FingerData[k].vReset();
		}
		m_RunWhilePaused = false;
		m_AllowVFX = true;
		m_TheOnlyAllowedTransform = null;
	}

	private SFingerData poGetFingerDataByID( int nFingerID )
	{
		for( int k = 0; k < m_Fingers; k++ )
		{
			if( m_FingerData[k].m_FingerID == nFingerID )
				return m_FingerData[k];
		}
		return null;
	}

	/// <summary>
	/// Returns the index of the finger's touch in Input, or -1 once the finger is no longer
	/// reported.
	/// </summary>
	private int nGetTouchIndexByID( int nFingerID )
	{
		for( int k = Input.touchCount - 1; k >= 0; k-- )
		{
			if( Input.GetTouch(k).fingerId == nFingerID )
				return k;
		}
		return -1;
	}

	//===================================================
	//===================================================
	void Update()
	{
		// if game is paused don't process input
		if( (Time.deltaTime <= 0 && !m_RunWhilePaused) || !LeVamp.poGetHUDObject().activeInHierarchy )
		{
			// When paused without run-while-paused, or when the HUD is inactive, swipe effects are
			// removed and no input is handled. Tracked touchables keep their state and get no
			// exit.
			foreach( SFingerData oFingerData in m_FingerData )
				StartCoroutine(vKillSwipeVFX(oFingerData));
			return;
		}
		// Running while paused still removes the swipe effects but goes on to handle touches.
		if(Time.deltaTime <= 0 )   // If game is paused but manager is set to run.
		{
			foreach( SFingerData oFingerData in m_FingerData )
				StartCoroutine(vKillSwipeVFX(oFingerData));
		}

		// Init all tracked objects to "Not collided" before we start processing fingers.
		for( int nFingerIndex = 0; nFingerIndex < m_FingerData.Length; nFingerIndex++ )
		{
			for( int nTouchableIndex = 0; nTouchableIndex < m_FingerData[ nFingerIndex ].m_MaxTouchables; nTouchableIndex++ )
			{
				// Slots outside the allowed subtree keep last frame's flag. A touchable already
				// marked as hit is then neither handled again nor exited while the restriction
				// holds.
				if( m_TheOnlyAllowedTransform == null || bIsInHierarchy( m_TheOnlyAllowedTransform, m_FingerData[ nFingerIndex ].m_TouchableData[ nTouchableIndex ].m_Transform ) )
				{
					m_FingerData[ nFingerIndex ].m_TouchableData[ nTouchableIndex ].m_CollidedThisFrame = false;
				}
			}
		}

		// Allocate finger array slots for new fingers.
		for( int nCurrentTouch = Input.touchCount - 1; nCurrentTouch >= 0; nCurrentTouch-- )
		{
			Touch oTouch = Input.GetTouch( nCurrentTouch );
			int nFingerID = oTouch.fingerId;
			SFingerData oFingerData = poGetFingerDataByID(nFingerID);
			if( oFingerData == null )
			{
				// Once all five slots are taken, any further new finger is ignored for this frame.
				if( m_Fingers >= c_nMaxFingers )
				{
					break;
				}
				oFingerData = m_FingerData[ m_Fingers++ ];
				oFingerData.m_FingerID = nFingerID;
			}
		}

		for( int nFinger = 0; nFinger < m_Fingers; nFinger++ )
		{
			Vector2 vecFingerPosition = m_FingerData[ nFinger ].m_ScreenPosition;
			bool bFingerDown = false;
			int nFingerID = m_FingerData[ nFinger ].m_FingerID;
			int nCurrentTouch = nGetTouchIndexByID( nFingerID );
			// A finger whose touch is gone, or is Ended or Canceled, counts as up and keeps its
			// last known position.
			if( nCurrentTouch >= 0 )
			{
				Touch oTouch = Input.GetTouch(nCurrentTouch);
				vecFingerPosition = oTouch.position;
				switch( oTouch.phase )
				{
					case TouchPhase.Began:
					case TouchPhase.Moved:
					case TouchPhase.Stationary:
					bFingerDown = true;
					break;
				}
			}
			// Called for fingers that are up as well, so their tracked touchables receive exit and
			// release.
			vUpdateFinger( m_FingerData[ nFinger ], bFingerDown, vecFingerPosition );
		}
	}

	private void vUpdateFinger( SFingerData poFingerData, bool bFingerDown, Vector2 vecPixelFingerPosition )
	{
		if( poFingerData == null )
		{
			return;
		}
		poFingerData.m_ScreenPosition = vecPixelFingerPosition;

		if( bFingerDown )
		{
			Ray oRay = Camera.main.ScreenPointToRay( vecPixelFingerPosition );
			// The press effect plays only on the frame the finger goes down.
			if( !poFingerData.m_PreviousFingerDown && bFingerDown )
			{
				StartCoroutine(vPlayPressVFX(oRay));
			}
			StartCoroutine(vPlaySwipeVFX(oRay, poFingerData));
			Vector3 vecCurrentRayStart = oRay.origin;
			// The ray start is shifted by the treadmill's last movement before any cast.
			if( m_Treadmill != null )
				vecCurrentRayStart += m_Treadmill.vecGetLastMovement();
			Vector3 vecCurrentRayEnd = vecCurrentRayStart + oRay.direction * m_CapsuleSweepDepth;

			int nSteps = 1;
			Vector3 vecLastRayStart = vecCurrentRayStart;
			Vector3 vecLastRayEnd = vecCurrentRayEnd;
			// On the first frame of a touch, a single cast at the current ray is made. After that,
			// the casts are spread between the stored and current rays. For example, with
			// m_ExtraSteps 2 the progress values are 1/3, 2/3 and 1, so the last step is the
			// current ray and the previous ray itself is not cast again.
			if(poFingerData.m_PreviousFingerDown)
			{
				vecLastRayStart = poFingerData.m_PreviousRayStart;
				vecLastRayEnd = poFingerData.m_PreviousRayEnd;
				nSteps = 1 + m_ExtraSteps;
			}
			for(int nStep = 0; nStep < nSteps; nStep++ )
			{
				float fProgress = (float)(nStep+1)/(float)(nSteps);
				Vector3 vecStepRayStart = Vector3.Lerp(vecLastRayStart, vecCurrentRayStart, fProgress);
				Vector3 vecStepRayEnd = Vector3.Lerp(vecLastRayEnd, vecCurrentRayEnd, fProgress);
				// Start and end are interpolated separately, so the sweep direction follows the
				// interpolated ray.
				Vector3 vecStepDelta = vecStepRayEnd - vecStepRayStart;

				Vector3 vecCapsuleDirection;
				switch( m_CapsuleDirection )
				{
					case ECapsuleDirection.Forward:
					vecCapsuleDirection = Camera.main.transform.forward;
					break;

					case ECapsuleDirection.Up:
					vecCapsuleDirection = Camera.main.transform.up;
					break;

					case ECapsuleDirection.Right:
					default:
					vecCapsuleDirection = Camera.main.transform.right;
					break;
				}

				// The cylinder is centered on the step's ray start, reaching half of
				// m_CylinderLength each way along the chosen camera axis. For example, a length of
				// 2 spans one unit on either side.
				Vector3 vecCylinderStart = vecStepRayStart - vecCapsuleDirection * 0.5f * m_CylinderLength;
				Vector3 vecCylinderEnd = vecStepRayStart + vecCapsuleDirection * 0.5f * m_CylinderLength;

				// One touchable can be hit by several colliders or steps in one frame; after the
				// first hit, vHandleTouchable ignores the rest.
				RaycastHit[] aoCapsuleCastHits = Physics.CapsuleCastAll( vecCylinderStart, vecCylinderEnd, m_CapsuleRadius, vecStepDelta, m_CapsuleSweepDepth, m_LayerMask );
				for( int nIndex = 0, nHitCount = aoCapsuleCastHits.Length; nIndex < nHitCount; nIndex++ )
				{
					Collider oCollider = aoCapsuleCastHits[ nIndex ].collider;
					if( oCollider == null )
					{
						continue;
					}
					Transform oCollidedTransform = aoCapsuleCastHits[ nIndex ].transform;
					if( m_TheOnlyAllowedTransform != null && !bIsInHierarchy( m_TheOnlyAllowedTransform, oCollidedTransform ) )
					{
						continue;
					}
					// Index -1 makes vHandleTouchable search upward from the hit transform instead
					// of using a slot.
					vHandleTouchable(poFingerData, -1, oCollidedTransform, bFingerDown, true, aoCapsuleCastHits[ nIndex ], vecPixelFingerPosition);
				}
			}

			// Stored for next frame's interpolation, including the treadmill offset.
			poFingerData.m_PreviousRayStart = vecCurrentRayStart;
			poFingerData.m_PreviousRayEnd = vecCurrentRayEnd;
		}
		else
		{
			// When the finger is up, its swipe effect is recycled one frame later.
			StartCoroutine(vKillSwipeVFX(poFingerData));
		}

		// Step through and decollide objects marked as No-Collide.
		for( int nObject = 0; nObject < poFingerData.m_MaxTouchables; nObject++ )
		{
			if( !poFingerData.m_TouchableData[ nObject ].m_CollidedThisFrame )
			{
				vHandleTouchable(poFingerData, nObject, null, bFingerDown, false, new RaycastHit(), vecPixelFingerPosition);
			}
		}

		// Stored last so this frame's vHandleTouchable calls can still tell a fresh press from a
		// held finger.
		poFingerData.m_PreviousFingerDown = bFingerDown;
	}

	/// <summary>
	/// After one frame, plays the press effect at m_VFXPressCameraDistance along the ray. It
	/// parents the effect under m_VFXParent, or else under VFXManager's transform, which is cached
	/// on first use.
	/// </summary>
	private IEnumerator vPlayPressVFX(Ray oRay)
	{
		if( m_VFXPress == null || !m_AllowVFX || !DeviceManager.m_UsingHDObjects )
		{
			yield break;
		}
		yield return null;
		Vector3 vecVFXPos = oRay.origin + oRay.direction * m_VFXPressCameraDistance;
		Quaternion oVFXRotation = Quaternion.identity;
		Transform poVFX = VFXManager.poPlayAtPosition( m_VFXPress, vecVFXPos, oVFXRotation );
		if( poVFX != null )
		{
			if( m_VFXParentTransform == null )
			{
				m_VFXParentTransform = VFXManager.poGetTransform();
			}
			poVFX.parent = m_VFXParentTransform;
		}
	}

	/// <summary>
	/// Keeps one swipe effect per finger and moves it to the finger's ray each frame. If the effect
	/// has been deactivated, the reference is dropped and a new one is played.
	/// </summary>
	private IEnumerator vPlaySwipeVFX(Ray oRay, SFingerData poFingerData)
	{
		if( poFingerData == null || m_VFXSwipe == null || !m_AllowVFX || !DeviceManager.m_UsingHDObjects )
		{
			yield break;
		}
		yield return null;

		if( poFingerData.m_VFXSwipeTransform != null && !poFingerData.m_VFXSwipeTransform.gameObject.activeInHierarchy )
		{
			poFingerData.m_VFXSwipeTransform = null;
		}
		if( poFingerData.m_VFXSwipeTransform == null )
		{
			poFingerData.m_VFXSwipeTransform = VFXManager.poPlayAtPosition( m_VFXSwipe, VFXManager.poGetTransform() );
		}
		if( poFingerData.m_VFXSwipeTransform != null )
		{
			Vector3 vecPosition = oRay.origin + oRay.direction * m_VFXSwipeCameraDistance;
			if( poFingerData.m_VFXSwipeTransform.position != vecPosition )
			{
				poFingerData.m_VFXSwipeTransform.position = vecPosition;
			}
		}
	}

	/// <summary>
	/// One frame later, recycles the finger's swipe effect and clears the reference so the next
	/// swipe spawns a fresh one.
	/// </summary>
	private IEnumerator vKillSwipeVFX(SFingerData poFingerData)
	{
		yield return null;
		if( poFingerData != null && poFingerData.m_VFXSwipeTransform != null )
		{
			Recycler.vRecycle( poFingerData.m_VFXSwipeTransform );
			poFingerData.m_VFXSwipeTransform = null;
		}
	}
	
	/// <summary>
	/// With an index of 0 or more, this uses that slot's touchable, for the no-hit pass. With -1,
	/// it walks up from the hit transform to the first ITouchable. If the touchable is already
	/// tracked, a hit marks it, adds hold time and calls vOnFingerHold. No hit sends exit, plus
	/// release when the finger is up, and frees the slot. An untracked touchable under a down
	/// finger takes the first free slot; with none free it is ignored.
	/// </summary>
	private void vHandleTouchable(SFingerData poFingerData, int nTouchable, Transform poCollidedTransform, bool bFingerDown, bool bCollided, RaycastHit poRaycastHit, Vector2 vecPixelFingerPosition)
	{
		float fTime = Time.realtimeSinceStartup;
		float fNewTime = 0f;

		// Init first touchable data.
		Vector2 vecScreenPosition = new Vector2( (vecPixelFingerPosition.x/Screen.width), 
		                                        (vecPixelFingerPosition.y/Screen.height) );
		GameObject oGameObject = null;
		Transform oTransform = null;
		ITouchable poTouchable = null;
		if( nTouchable >= 0 && nTouchable < poFingerData.m_MaxTouchables )
		{
			oGameObject = poFingerData.m_TouchableData[ nTouchable ].m_GameObject;
			oTransform = poFingerData.m_TouchableData[ nTouchable ].m_Transform;
			poTouchable = poFingerData.m_TouchableData[ nTouchable ].m_Touchable;
		}

		if( poTouchable == null )
		{
			nTouchable = -1;

			oTransform = poCollidedTransform;
			while( oTransform != null )
			{
				poTouchable = oTransform.GetComponent(typeof(ITouchable)) as ITouchable;
				if( poTouchable != null )
					break;
				oTransform = oTransform.parent;
			}
			if( poTouchable == null )
			{
				return;
			}
			oGameObject = oTransform.gameObject;
		}
		
		// A given slot limits the scan to that slot alone; otherwise all slots are scanned, noting
		// the first free one on the way.
		int nFirst = nTouchable>=0 ? nTouchable : 0;
		int nLast  = nTouchable>=0 ? nTouchable : poFingerData.m_MaxTouchables - 1;
		int nFirstOpen = -1;

		for( int nObject = nFirst; nObject <= nLast; nObject++ )
		{
			STouchableData oTouchable = poFingerData.m_TouchableData[ nObject ];
			if( nFirstOpen < 0 && oTouchable.m_Touchable == null )
			{
				nFirstOpen = nObject;
			}
			
			if( oTouchable.m_Touchable != poTouchable )
			{
				continue;
			}
			// Already handled this frame, so extra casts give no duplicate hold and the no-hit
			// pass gives no exit.
			if( oTouchable.m_CollidedThisFrame )
			{
				return;
			}
			
			if( bCollided )
			{
				if( !oTouchable.m_CollidedThisFrame )
				{
					oTouchable.m_CollidedThisFrame = true;
					oTouchable.m_HoldTime += Time.deltaTime;
					oTouchable.m_Touchable.vOnFingerHold(poRaycastHit);
				}
			}
			else
			{
				if( !bFingerDown )
				{
					oTouchable.m_Touchable.vOnFingerRelease();
				}
				// Entering at (100,200), now at (400,200) after 0.5 s of hold gives (600,0) px/s;
				// divided by a 1200-pixel width that is 0.5 screen widths per second. Hold time is
				// floored at 1/60 s so a zero never divides.
				Vector2 vecDragVelocity = poFingerData.m_ScreenPosition - oTouchable.m_EnterPosition;
				vecDragVelocity /= Mathf.Max( oTouchable.m_HoldTime, 0.016666668f );
				vecDragVelocity.x /= Screen.width;
				vecDragVelocity.y /= Screen.height;
				oTouchable.m_Touchable.vOnFingerExit( vecScreenPosition, vecDragVelocity );

				// Decollide.
				oTouchable.m_HoldTime = 0f;
				// Resetting the slot clears m_Touchable, which marks it free for later tracking.
				poFingerData.m_TouchableData[ nObject ].vReset();
				

			}
			return;
		}

		// A lifted finger never starts tracking a new touchable.
		if( !bFingerDown )
			return;

		// Start tracking if not already tracked.
		if( nFirstOpen < 0 )
		{
			return;
		}

		// Marked as hit right away, so the no-hit pass in vUpdateFinger does not exit it in the
		// same frame.
		STouchableData oNewTouchable = new STouchableData();
		poFingerData.m_TouchableData[ nFirstOpen ] = oNewTouchable;
		oNewTouchable.m_GameObject = oGameObject;
		oNewTouchable.m_Transform = oTransform;
		oNewTouchable.m_Touchable = poTouchable;
		oNewTouchable.m_EnterPosition = poFingerData.m_ScreenPosition;
		oNewTouchable.m_HoldTime += Time.deltaTime;
		oNewTouchable.m_CollidedThisFrame = true;

		poTouchable.vOnFingerEnter(poRaycastHit);
		
		// Press is sent only on the frame the finger goes down; a finger that slides onto an
		// object gets enter alone.
		if( !poFingerData.m_PreviousFingerDown )
		{
			poTouchable.vOnFingerPress(poRaycastHit);
		}

		fNewTime = Time.realtimeSinceStartup;
		// Real time since the start of this call: over 25 ms logs an error, and over 10 ms a
		// warning. Only calls that start tracking reach this point.
		if( fNewTime - fTime > 0.025f )
		{
			Debug.LogError("Delay in vUpdateTouchable(): " + (fNewTime - fTime) );
		}
		else if( fNewTime - fTime > 0.01f )
		{
			Debug.LogWarning("Delay in vUpdateTouchable(): " + (fNewTime - fTime) );
		}
	}

	/// <summary>
	/// Projects the test point onto segment AB and clamps it to the ends; a zero-length segment
	/// gives A. For example, with A=(0,0,0), B=(10,0,0) and P=(4,3,0), the result is (4,0,0), while
	/// P=(-2,1,0) gives A.
	/// </summary>
	private Vector3 vecGetClosestPointOnLineSegment( Vector3 vecLinePosA, Vector3 vecLinePosB, Vector3 vecTestPos )
	{
		Vector3 vecLinePoint = vecLinePosB - vecLinePosA;
		float fLength = vecLinePoint.magnitude;
		if( fLength <= 0f )
		{
			return vecLinePosA;
		}
		vecLinePoint /= fLength;
		
		float fDistanceToClosestPlane = Vector3.Dot( vecTestPos, vecLinePoint ) - Vector3.Dot( vecLinePosA, vecLinePoint );
		if( fDistanceToClosestPlane <= 0f )
		{
			return vecLinePosA;
		}
		if( fDistanceToClosestPlane >= fLength )
		{
			return vecLinePosB;
		}
		
		return vecLinePosA + fDistanceToClosestPlane*vecLinePoint;
	}
	
	/// <summary>
	/// In the example above, P=(4,3,0) is 3 units from the segment.
	/// </summary>
	private float fGetDistanceToLineSegment( Vector3 vecLinePosA, Vector3 vecLinePosB, Vector3 vecTestPos )
	{
		Vector3 vecClosestPoint = vecGetClosestPointOnLineSegment( vecLinePosA, vecLinePosB, vecTestPos );
		return Vector3.Distance( vecTestPos, vecClosestPoint );
	}

	/// <summary>
	/// True when the other transform is the parent itself or any descendant of it; a null argument
	/// gives false.
	/// </summary>
	private static bool bIsInHierarchy( Transform poParentTransform, Transform poOtherTransform )
	{
		if( poParentTransform == null || poOtherTransform == null )
		{
			return false;
		}
		if( poParentTransform == poOtherTransform )
		{
			return true;
		}
		while( poOtherTransform != null )
		{
			if( poOtherTransform.parent == poParentTransform )
			{
				return true;
			}
			poOtherTransform = poOtherTransform.parent;
		}
		return false;
	}
	
	/// <summary>
	/// Raw count of touches reported this frame, including ones just ended, and not capped at five.
	/// </summary>
	public static int nGetFingersDown()
	{
		return Input.touchCount;
	}
	
#endregion
}
