using UnityEngine;

/// <summary>
/// Has no behaviour of its own; Start does nothing.
/// </summary>
public class NewsScreen : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {	
	
	}
}
