using System.Collections.Generic;
using UnityEngine;

//* This actually won't work for items that get instantiated regularly
public class Recycled : MonoBehaviour
{	
	private Transform				m_Transform = null;				//* Quick access transform
	private Vector3					m_OriginalLocalPosition;		//* Original Local Position
	private Quaternion				m_OriginalLocalRotation;		//* Original Local Rotation
	private bool					m_Initialized = false;			//* Has the Recycled class been initialized

	/// <summary>
	/// Shared across all instances; maps each registered transform to its Recycled so lookups need
	/// no GetComponent call.
	/// </summary>
	private static Dictionary<Transform, Recycled>	m_Dictionary = new Dictionary<Transform, Recycled>();		//* Recycled Dictionary
	
	/// <summary>
	/// Returns the cached transform form the recycled script 
	/// </summary>
	/// <returns>
	/// The transform
	/// </returns>
	public Transform poGetTransform()
	{
		if( ! m_Transform )
		{
			m_Transform = transform;
		}
		return m_Transform;
	}
	
	/// <summary>
	/// Look up the recycled script of a transform in the recycled dictionary
	/// </summary>
	/// <param name="poTransform"> The transform of the object to look up </param>
	/// <returns> The recycled object </returns>
	public static Recycled poGetRecycled( Transform poTransform )
	{
		// Returns null for a null or destroyed transform, and also for any transform never
		// registered through vInit.
		if( ! poTransform )
		{
			return null;
		}
		
		Recycled poRecycled = null;
		if( m_Dictionary.TryGetValue( poTransform, out poRecycled ) )
		{
			return poRecycled;
		}		
		return poRecycled;
	}
	
	/// <summary>
	/// Awake
	/// </summary>
	void Awake()
	{
		vInit();
	}
	
	/// <summary>
	/// Called before recycling object
	/// </summary>
	public void vOnPreRecycle()
	{
		vInit();
	}
	
	/// <summary>
	/// Called after spawning object
	/// </summary>
	public void vOnPostSpawn()
	{
		// Reapplies the offset captured at init along the object's own axes, after the spawner has
		// set the world position.
		if( m_OriginalLocalPosition.x != 0.0f || m_OriginalLocalPosition.y != 0.0f || m_OriginalLocalPosition.z != 0.0f)
		{
			//   position									   X		  	Y				  Z
			m_Transform.position += m_OriginalLocalPosition.x * m_Transform.right + m_OriginalLocalPosition.y * m_Transform.up + m_OriginalLocalPosition.z * m_Transform.forward;
		}
		// Composes the stored local rotation onto whatever world rotation the spawner applied.
		Quaternion rot = m_Transform.rotation * m_OriginalLocalRotation;
		if( m_Transform.rotation != rot)
		{
			m_Transform.rotation = rot;
		}
	}

	/// <summary>
	/// Init . Store the transform and the transforms rotation and position info
	/// </summary>
	public void vInit()
	{
		// Guards the dictionary Add below; a second Add of the same transform key would throw.
		if( m_Initialized )
		{
			return;
		}
		
		// add itself to list of recyclables
		if( ! m_Transform)
		{
			m_Transform = transform;
		}
		// The local pose is captured only once, at the first init, and later recycles keep that
		// first value.
		m_OriginalLocalPosition = m_Transform.localPosition;
		m_OriginalLocalRotation = m_Transform.localRotation;
		m_Dictionary.Add( m_Transform, this );
		
		m_Initialized = true;		
	}
	
	/// <summary>
	/// Calls vQueueRecycle when object gets disabled
	/// </summary>
	void OnDisable()
	{
		// Queued rather than recycled at once, because reparenting during OnDisable is deferred to
		// the Recycler's next Update.
		Recycler.vQueueRecycle(m_Transform);
	}
	
	/// <summary>
	/// Drops the dictionary entry of a destroyed object
	/// </summary>
	void OnDestroy()
	{
		m_Dictionary.Remove(poGetTransform());
	}
}
