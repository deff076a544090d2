using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Static pool keyed by object name. Pooled objects sit inactive under this object's transform, and
/// each name holds at most its SpawnData count, or 10 when unlisted.
/// </summary>
public class Recycler : MonoBehaviour
{
	[System.Serializable]
	public class SpawnData
	{
		public GameObject	m_Prefab;		//* Object to spawn
		public int			m_Count;		//* Amount to spawn
	}
	public SpawnData[] 		m_SpawnList;	//* Objects to spawn
	
	private static Recycler 	s_poSingleton = null;			//* Singleton
	private static Transform	m_Transform = null;				//* Transform
	private static bool 		m_Ready = false;				//* Is Recycler ready
	private static List<Transform>								m_RecycleQueue = new List<Transform>();						//* Quee of objects to recycle on update
	private static Dictionary< string, List<Transform> >		m_ObjectDictionary = new Dictionary< string, List<Transform> >();	//* Object Dictionary
	
	/// <summary>
	/// Awake
	/// </summary>
	void Awake()
	{
		// Only the first Recycler is kept; later ones remove only this component.
		if( s_poSingleton )
		{
			Destroy(this);
			return;
		}
		
		s_poSingleton = this;
		m_Transform = transform;
		// A reloaded scene starts a new pool; the old one's objects went with its scene.
		m_ObjectDictionary.Clear();
	}

	/// <summary>
	/// Start
	/// </summary>
	void Start()
	{
		StartCoroutine(papoAllocate(m_SpawnList, null));
		StartCoroutine(vGetReady());
	}

	/// <summary>
	/// Have Recycler get ready
	/// </summary>
	/// <returns> Coroutine </returns>
	IEnumerator vGetReady()
	{
		// Waits two frames so objects placed under this transform have finished their own Awake
		// before they are pooled.
		yield return true;
		yield return true;
		// Walks the children backwards; the first frames of allocation can add children while this
		// runs.
		int nChild = m_Transform.childCount-1; 
		while( nChild >= 0 )
		{
			Transform poTransform = m_Transform.GetChild(nChild);
			vRecycle( poTransform );
			--nChild;
		}
		m_Ready = true;		
	}
	
	/// <summary>
	/// Update. Process recycle queue
	/// </summary>
	void Update()
	{
		// Iterates backwards so RemoveAt keeps the remaining indices valid; null or destroyed
		// entries are dropped.
		for( int i = m_RecycleQueue.Count-1; i >= 0; --i)
		{
			Transform poTransform = m_RecycleQueue[i];
			m_RecycleQueue.RemoveAt(i);
			
			if( poTransform)
			{
				vRecycle(poTransform);				
			}
		}
	}
	
	/// <summary>
	/// Check if Recycler is ready
	/// </summary>
	/// <returns>
	/// Is the Recycler is ready
	/// </returns>
	public static bool bReady()
	{
		return m_Ready;
	}
	
	/// <summary>
	/// Allocate objects
	/// </summary>
	/// <param name="papoSpawnList"> List of objects to allocate</param>
	public static void vAllocate( SpawnData[] papoSpawnList, System.Action< List<GameObject> > t_Callback = null )
	{		
		// Needs a live singleton to run the coroutine.
		s_poSingleton.StartCoroutine( papoAllocate(papoSpawnList, t_Callback ));
	}

	/// <summary>
	/// Allocate objects
	/// Allocates called objects separated by time. Passes newly allocated objects back by delegate call.
	/// </summary>
	/// <param name="papoSpawnList"> List of objects to allocate</param>
	/// <returns> Coroutine</returns>
	static IEnumerator  papoAllocate( SpawnData[] papoSpawnList, System.Action< List<GameObject> > t_Callback = null )
	{
		// A null list still reports back, with an empty list, so callers waiting on the callback
		// are not left hanging.
		if( papoSpawnList == null )
		{
			if( t_Callback != null )
			{
				t_Callback( new List<GameObject>());
			}
			yield break;
		}
		
		List<GameObject> papoGameObject = new List<GameObject>();
		
		foreach( SpawnData poSpawnData in papoSpawnList )
		{
			// Spaces out each prefab's batch, and the yield in the loop below spaces out each instance, to spread
			// instantiation cost over frames.
			yield return new WaitForSeconds(0.25f);
			
			if( ! poSpawnData.m_Prefab )
			{
				continue;
			}
			
			int nCount = 0;
			while( nCount < poSpawnData.m_Count )
			{
				GameObject poObject = Instantiate(poSpawnData.m_Prefab) as GameObject;
				if( ! poObject )
				{
					break;
				}
				
				// Drops the "(Clone)" suffix so the name matches the pool key and the SpawnData
				// prefab name.
				poObject.name = poSpawnData.m_Prefab.name;
				papoGameObject.Add(poObject);				
				vRecycle( poObject.transform );			
				yield return null;
				++nCount;				
			}
		}
		
		if( t_Callback != null )
		{
			t_Callback(papoGameObject);
		}
	}
	
	/// <summary>
	/// Recycle the game object atttached the the transform right now.
	/// </summary>
	/// <param name="poTransform"> Transform of Game Object to recycle</param>
	public static void vRecycle( Transform poTransform )
	{
		if( ! poTransform )
		{
			return;
		}
		
		// Before the pool exists, the object is only deactivated and not stored.
		if( ! m_Transform)
		{
			poTransform.gameObject.SetActive(false);
			return;
		}
		
		// get recycled
		Recycled poRecycled = poTransform.GetComponent<Recycled>();
		
		// Objects without Recycled get one here so their local pose is recorded before pooling.
		if( poRecycled == null )
		{			
			// add recycled
			poRecycled = poTransform.gameObject.AddComponent<Recycled>();			
			poRecycled.vInit();
		}
		else if( poTransform.parent == m_Transform && ! poTransform.gameObject.activeInHierarchy)
		{
			// already recycled
			return;
		}		
		
		if( ! poRecycled )
		{
			Destroy(poTransform.gameObject);
		}
		
		vRecycle(poRecycled);			
	}
	
	//*	Recycle game object attached to recyled
	public static void vRecycle( Recycled poRecycled )
	{
		if( ! m_Transform || ! poRecycled )
		{
			return;
		}
		
		Transform poTransform = poRecycled.transform;

		// Get game object name						
		string szName = poTransform.name;
		
		// Find spawn data
		SpawnData poSpawnData = null;
		
		// Matching is exact by name, so renamed instances fall into the default cap of 10.
		foreach( SpawnData tData in s_poSingleton.m_SpawnList )
		{
			if( tData.m_Prefab && tData.m_Prefab.name == szName)
			{
				poSpawnData = tData;
				break;
			}
		}
		
		// get object list for object
		List<Transform> poObjectList = null;				
		if( ! m_ObjectDictionary.TryGetValue( szName, out poObjectList))
		{
			poObjectList = new List<Transform>();
			m_ObjectDictionary.Add(szName, poObjectList);
		}		
		if( poObjectList == null )
		{
			poObjectList = new List<Transform>();
		}
		
		// collect if not exceeding spawn amount		
		if( ( (poSpawnData == null) && (poObjectList.Count < 10) ) ||
			  ( (poSpawnData != null) && (poObjectList.Count < poSpawnData.m_Count) ))
		{										
			poObjectList.Add(poTransform);
			// Reparenting under the pool is what marks an object as recycled; vQueueRecycle and
			// vRecycle both test it.
			poTransform.parent = m_Transform;
				
			Model poModel = Model.poGetModel(poTransform);
			if( poModel )
			{
				poModel.vOnPreRecycle();
			}
			
			poTransform.gameObject.SetActive(false);
			
		}
		else
		{
			// destroy
			Destroy(poTransform.gameObject);
		}		
		
	}
	
	/// <summary>
	/// Queues object to be recycled later on in the frame
	/// </summary>
	/// <param name="poTransform"> Transform to queue</param>
	public static void vQueueRecycle( Transform poTransform)
	{
		// Skips objects already parented to the pool, so disabling a pooled object does not queue
		// it again.
		if( ! poTransform|| m_RecycleQueue == null || poTransform.parent == m_Transform )
		{
			return;
		}
		m_RecycleQueue.Add(poTransform);
	}
	
	/// <summary>
	/// Gets an object with the specified name. This object will have been allocated via vAllocate, vRecycle, or
	/// instantiated new from a prefab set in m_SpawnList variable. This function will call Model vOnSpawn on the
	/// model associated with the transform if it exists
	/// </summary>
	/// <param name="szName"> Name of object important! Prefab name in resources  </param>
	/// <returns> Transform </returns>
	public static Transform poGetObject( string szName )
	{
		Transform poTransform = poGetGameObject(szName);
		
		if( ! poTransform)
		{
			return null;
		}
		
		// Out of the pool, so that disabling it later queues it back; the recycled offsets are laid
		// from the origin, as they are from the pose asked for in the other overload.
		poTransform.parent = null;
		if( Recycled.poGetRecycled(poTransform) )
		{
			poTransform.position = Vector3.zero;
			poTransform.rotation = Quaternion.identity;
		}
		poTransform.gameObject.SetActive(true);		
		vPostSpawn(poTransform);
		return poTransform;
	}
	
	 //*	Do post spawn on recycled and model if exists
	static void vPostSpawn( Transform poTransform)
	{
		Recycled poRecycled = Recycled.poGetRecycled(poTransform);
		if( poRecycled)
		{
			poRecycled.vOnPostSpawn();
		}
		
		Model poModel = Model.poGetModel(poTransform);
		if( poModel)
		{
			poModel.vOnPostSpawn();
		}
	}
	
	/// <summary>
	/// Get and object and set position and rotation, and then call vPostSpawn
	/// </summary>
	/// <param name="szName"> Name of Object - IMPORTANT! must match prefab name in resources or spawn array </param>
	/// <param name="vecWorldPos"> World position to apply </param>
	/// <param name="oWorldRotation"> World rotation to apply </param>
	/// <param name="poParentTransform"> Parent transform. Can be null </param>
	/// <returns> Transform of object spawned. Null if failed </returns>
	public static Transform poGetObject( string szName, Vector3 vecWorldPos, Quaternion oWorldRotation, Transform poParentTransform )
	{
		Transform poTransform = poGetGameObject(szName);		
		if( ! poTransform)
		{
			return null;
		}
		
		// Without a parent it leaves the pool for the scene's root.
		if( poParentTransform || poTransform.parent == m_Transform )
		{
			poTransform.parent	= poParentTransform;				
		}		
		
		poTransform.position = vecWorldPos;
		
		if( poTransform.rotation != oWorldRotation)
		{
			poTransform.rotation = oWorldRotation;
		}
		
		poTransform.gameObject.SetActive(true);
		vPostSpawn(poTransform);
		return poTransform;
	}
	
	/// <summary>
	/// Gets the object attached to a transform matching the specified name. The object will have been allocated via vAllocate, vRecycle, or
	/// instantiated new from a prefab set in m_SpawnList variable
	/// </summary>
	/// <param name="szName"> Name of object. IMPORTANT! Must match Prefab name in resources or SpawnData list </param>
	/// <returns> Transform of the object. returns null if failed </returns>
	static Transform poGetGameObject( string szName )
	{
		if( ! m_Transform )
		{
			return null;
		}
		
		List<Transform> poObjectList = null;
		// Fall back to a lower-case name match
		if( m_ObjectDictionary.ContainsKey(szName) )
		{
			poObjectList = m_ObjectDictionary[szName];
		}
		else if( m_ObjectDictionary.ContainsKey(szName.ToLower()))
		{
			poObjectList = m_ObjectDictionary[szName.ToLower()];
			szName = szName.ToLower();
		}
		else
		{
			poObjectList = new List<Transform>();
			m_ObjectDictionary.Add(szName, poObjectList);
		}
		
		// Takes the oldest pooled instance and drops it from the pending queue so it is not
		// recycled right after being handed out.
		if( poObjectList.Count > 0 )
		{
			Transform poTransform = poObjectList[0];
			poObjectList.RemoveAt(0);			
			m_RecycleQueue.Remove(poTransform);
			return poTransform;
		}		
		
		//* Find prefab and instantiate and return it
		foreach( SpawnData poSpawnData in s_poSingleton.m_SpawnList)
		{
			// Prefab matching here ignores case, unlike the exact match in vRecycle.
			if( poSpawnData.m_Prefab && poSpawnData.m_Prefab.name.ToLower() == szName.ToLower())
			{
				GameObject poObject = Instantiate(poSpawnData.m_Prefab) as GameObject;					
				// The new object is returned inactive state unchanged and not stored in the pool.
				poObject.name = szName;					
				return poObject.transform;
			}
		}		
		return null;
	}	
}
