/*
 * Moves this object to a fixed distance from the main camera along the line to a target point,
 * scaling it from m_StartScale to m_EndScale over m_Duration seconds. At the end it calls the
 * method named m_TargetCallback on the target, passing this component. Each enable starts a new
 * run.
 */
using UnityEngine;
using System.Collections;

public class ScreenClose : MonoBehaviour
{

	public GameObject m_Target;
	public Vector3 m_TargetOffset;
	
	public float m_Distance;
	public float m_Duration;
	
	public float m_StartScale;
	public float m_EndScale;
	
	public string m_TargetCallback;
	
	private Transform m_Transform;
	private Transform m_TargetTransform;
	
	/// <summary>
	/// Scale captured in Awake; each frame multiplies it by the lerped factor, so the factors are
	/// relative to the authored scale.
	/// </summary>
	Vector3 m_OriginalScale = Vector3.zero;
	
	void Awake()
	{
		if(!m_Target)
		{
			Destroy(this);
			return;
		}
		
		m_Transform = transform;
		m_TargetTransform = m_Target.transform;
		
		m_OriginalScale = m_Transform.localScale;
	
	}
	
	void OnEnable()
	{
		StartCoroutine(vUpdate());
	}
	
	IEnumerator vUpdate()
	{
		Transform poCameraTransform = Camera.main.transform;
		
		float fPercent = 0.0f;
		while(fPercent < 1.0f)
		{
			// Update position
			Vector3 vecToTarget = m_TargetTransform.position + m_TargetOffset - poCameraTransform.position;
			// The distance from the camera stays at m_Distance while the direction tracks the
			// target, so the object follows the target on screen at a constant depth.
			m_Transform.position = poCameraTransform.position + (vecToTarget.normalized) * m_Distance;
			
			// Update timer
			if(m_Duration > 0.0f)
			{
				// Progress grows by deltaTime / m_Duration, capped at 1 per step. For example, a
				// 0.5 s duration at 0.1 s frames finishes in 5 frames, and a zero duration
				// finishes in one.
				fPercent += Mathf.Clamp(Time.deltaTime * 1.0f / m_Duration, 0.0f, 1.0f);
			}
			else
			{
				fPercent = 1.0f;
			}
			
			// Update scale
			float fScale = Mathf.Lerp(m_StartScale, m_EndScale, fPercent);
			m_Transform.localScale = m_OriginalScale * fScale;
			
			yield return true;
		}
		
		m_Target.SendMessage(m_TargetCallback, this);
		
	}
	
	
}
