/*
 * Spawns a pooled object of type m_Type from Recycler at this bucket's position and rotation under
 * a given parent, after calling vDump; vInit must run before vSpawn.
 */
using UnityEngine;

public class SpawnBucket : Bucket 
{
	public string				m_Type;

	protected Transform			m_Transform;
	
	
	#region METHODS
	public SpawnBucket()
	{
		
	}
	
	
	public override void vInit()
	{
		// vSpawn reads this cached transform, so calling it before vInit hits a null reference.
		m_Transform = this.transform;

		base.vInit();
	}

	public virtual void vSpawn(Transform poParentToTransform)
	{
		this.vDump();

		Transform loTransform = Recycler.poGetObject(m_Type, m_Transform.position, m_Transform.rotation, poParentToTransform);
		// A null result from Recycler, or a spawned object without a Coin component, is left
		// unchanged.
		if (null != loTransform && m_Type == "CoinSuper")
		{
			// The coin is hardcoded to be super right now. Change it to standard.
			GameObject loSpawned = loTransform.gameObject;
			Coin loCoin = loSpawned.GetComponent<Coin>();
			if (null != loCoin)
			{
				loCoin.vSetVariant("Standard");
			}
		}
	}
	
	#endregion
}
