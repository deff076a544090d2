// Stand-in for NGUI 2.x's UIAnchor: a component that is only looked up and disabled; nothing is moved to the screen edges.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
}
