/*
 * Registers with the sibling TriggerDirect and recycles any transform touching the trigger that
 * still carries SpawnedRecently, so only objects spawned in the last few frames are recycled.
 */
using UnityEngine;

public class RecycleNewObjects : MonoBehaviour, ITriggerListener
{		
	void Awake()
	{
		TriggerDirect oTriggerDirect = base.gameObject.GetComponent<TriggerDirect>();
		oTriggerDirect.vSetListener(this);
	}
	
	public void vOnTriggerEnter(TriggerDirect poTrigger, Transform poTransform)
	{		
		if(poTransform && poTransform.GetComponent<SpawnedRecently>())
		{
			Recycler.vRecycle(poTransform);
		}
	}
	
	public void vOnTriggerStay(TriggerDirect poTrigger, Transform poTransform)
	{
		// Stay runs the same check as enter.
		vOnTriggerEnter(poTrigger, poTransform);
	}
	
	public void vOnTriggerExit(TriggerDirect poTrigger, Transform poTransform)
	{
	}
}
