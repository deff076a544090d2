// Stand-in for NGUI 2.x's UIDrawCall: only its Clipping enum is used (by UIPanel and the game).
using UnityEngine;

public class UIDrawCall : MonoBehaviour
{
	public enum Clipping
	{
		None,
		SoftClip,
	}
}
