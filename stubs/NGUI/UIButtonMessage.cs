// Stand-in for NGUI 2.x's UIButtonMessage: on a click (or press/release) sends functionName to the target object.
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
	public enum Trigger
	{
		OnClick,
		OnPress,
		OnRelease,
	}

	/// <summary>
	/// Receiver of the message; this object when null.
	/// </summary>
	public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;
	/// <summary>
	/// Sends to the target and to every object under it.
	/// </summary>
	public bool includeChildren = false;

	void OnClick()
	{
		if (enabled && trigger == Trigger.OnClick)
		{
			vSend();
		}
	}

	void OnPress(bool bIsPressed)
	{
		if (enabled && ((bIsPressed && trigger == Trigger.OnPress) || (!bIsPressed && trigger == Trigger.OnRelease)))
		{
			vSend();
		}
	}

	/// <summary>
	/// The message carries this button's GameObject as its argument (receivers may take it or take nothing).
	/// </summary>
	void vSend()
	{
		if (string.IsNullOrEmpty(functionName))
		{
			return;
		}
		GameObject poTarget = (target != null) ? target : gameObject;
		if (includeChildren)
		{
			Transform[] apoTransforms = poTarget.GetComponentsInChildren<Transform>();
			for (int i = 0; i < apoTransforms.Length; ++i)
			{
				apoTransforms[i].gameObject.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
			}
		}
		else
		{
			poTarget.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
		}
	}
}
