// Stand-in for NGUI 2.x's UIButtonMessage: on a click sends functionName to the target object.
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
	/// <summary>
	/// Receiver of the message; this object when null.
	/// </summary>
	public GameObject target;
	public string functionName;

	/// <summary>
	/// The message carries this button's GameObject as its argument (receivers may take it or take nothing).
	/// </summary>
	void OnClick()
	{
		if (enabled && !string.IsNullOrEmpty(functionName))
		{
			GameObject poTarget = (target != null) ? target : gameObject;
			poTarget.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
		}
	}
}
