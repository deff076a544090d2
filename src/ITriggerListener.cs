using UnityEngine;

/// <summary>
/// Receives the trigger contacts of a TriggerDirect, with the transform that touched it.
/// </summary>
public interface ITriggerListener
{
	void vOnTriggerEnter(TriggerDirect poTrigger, Transform poTransform);
	void vOnTriggerStay(TriggerDirect poTrigger, Transform poTransform);
	void vOnTriggerExit(TriggerDirect poTrigger, Transform poTransform);
}
