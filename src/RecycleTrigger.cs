/*
 * Registers with the trigger on this object and recycles every transform that enters or stays in
 * it. Exit is ignored.
 */
using UnityEngine;

public class RecycleTrigger : MonoBehaviour, ITriggerListener
{		
	void Awake()
	{
		TriggerDirect.vSetListener(this.gameObject, this);
	}
	
	public void vOnTriggerEnter(TriggerDirect poTrigger, Transform poTransform)
	{		
		Recycler.vRecycle(poTransform);
	}
	
	public void vOnTriggerStay(TriggerDirect poTrigger, Transform poTransform)
	{
		Recycler.vRecycle(poTransform);
	}
	
	public void vOnTriggerExit(TriggerDirect poTrigger, Transform poTransform)
	{
	}
}
