/*
 * Each frame, copies the chosen X, Y or Z axes of another object's position onto this object,
 * optionally keeping the starting gap on those axes. The component removes itself when the target
 * is missing or no axis is chosen.
 */
using UnityEngine;

public class MoveWith : MonoBehaviour 
{
	public GameObject	m_MoveWithObject;
	
	public bool			m_X;
	public bool			m_Y;
	public bool			m_Z;
	
	public bool			m_MaintainOffset;
	Transform 			m_Transform;
	Transform			m_MoveWithTransform;
	Vector3				m_Offset = new Vector3(0.0f, 0.0f, 0.0f);
	
	void Awake()
	{
		if( m_MoveWithObject == null || (!(m_X || m_Y || m_Z )))
		{
			Destroy(this);
			return;
		}
		m_Transform = this.transform;
		m_MoveWithTransform = m_MoveWithObject.transform;
		// The offset is taken only on followed axes, and the others stay zero. For example, an own
		// x of 5 and a target x of 2 give an offset of 3, so a target at x 10 puts this object at
		// x 13.
		if(m_MaintainOffset)
		{
			if(m_X)
			{
				m_Offset.x = (m_Transform.position.x - m_MoveWithTransform.position.x);
			}
			if(m_Y)
			{
				m_Offset.y = (m_Transform.position.y - m_MoveWithTransform.position.y);
			}
			if(m_Z)
			{
				m_Offset.z = (m_Transform.position.z - m_MoveWithTransform.position.z);
			}
		}
	}
	
	void Update () 
	{
		if(m_MoveWithTransform == null)
		{
			Destroy(this);
			return;
		}
		Vector3 pt = m_Transform.position;
		if(m_X)
		{
			pt.x = m_MoveWithTransform.position.x;
		}
		if(m_Y)
		{
			pt.y = m_MoveWithTransform.position.y;
		}
		if(m_Z)
		{
			pt.z = m_MoveWithTransform.position.z;
		}
		pt += m_Offset;
		if(m_Transform.position != pt)
		{
			m_Transform.position = pt;
		}
	}
}
