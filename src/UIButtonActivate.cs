using UnityEngine;

/// <summary>
/// Attach this script to UI buttons to activate the specified target game object.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Button Activate")]
public class UIButtonActivate : MonoBehaviour
{
	/// <summary>
	/// Game object that will be activated or deactivated.
	/// </summary>

	public GameObject target;

	/// <summary>
	/// State the target should be set to.
	/// </summary>

	public bool state = true;

	/// <summary>
	/// A null target makes the click do nothing. state decides whether the target is shown or
	/// hidden.
	/// </summary>
	void OnClick () { if (target != null) NGUITools.SetActive(target, state); }
}
