/*
 * Holds paused (0) and playing (1) time-scale constants on an object that needs a checkbox and a
 * collider.
 */
using UnityEngine;

[RequireComponent(typeof(UICheckbox))]
[RequireComponent(typeof(Collider))]
public class PauseButton : MonoBehaviour 
{
	private const float m_TimeScalePaused	= 0.0f;	
	private const float m_TimeScalePlaying	= 1.0f;	
	
	void OnClick() 
	{	
	}
}
