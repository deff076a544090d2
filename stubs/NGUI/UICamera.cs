// Stand-in for NGUI 2.x's UICamera: only the static touch state; the host delivers taps (OnPress/OnClick/OnDrag) itself.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	/// <summary>
	/// Screen position of the last touch or click; the host sets it before sending the tap's messages.
	/// </summary>
	public static Vector2 lastTouchPosition = Vector2.zero;
}
