/*
 * Holds shadow settings for the inspector, but the component removes itself on Awake.
 */
using UnityEngine;

public class Shadow : MonoBehaviour 
{
	public GameObject	m_ShadowPrefab;
	public Vector3		m_Offset;
	public float		m_AspectRatio 		= 1.0f;
	public float		m_OrthographicSize 	= 1.0f;
	
	void Awake () 
	{
		Destroy(this);
	}
}
