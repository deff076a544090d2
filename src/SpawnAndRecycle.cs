/*
 * Waits frame by frame until Recycler reports ready, then asks it to preallocate the spawn list.
 * Each returned object is passed to vSetUpObject, which subclasses can override.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpawnAndRecycle : MonoBehaviour 
{
	public Recycler.SpawnData[] m_SpawnList;
	
	IEnumerator Start()
	{
		while(!Recycler.bReady()) 
		{
			yield return true; 
		}
		
		// The callback.
		System.Action<System.Collections.Generic.List<GameObject>> t_Callback = (List<GameObject> t_lstGO) => 
		{
			// A null list from Recycler is skipped.
			if( t_lstGO != null ) 
			{
				foreach( var t_go in t_lstGO ) 
				{
					vSetUpObject(t_go);
				}
			}
		};
		// Preallocate.
		Recycler.vAllocate(m_SpawnList, t_Callback);
	}
	
	protected virtual void vSetUpObject(GameObject poObject)
	{
	}
}
