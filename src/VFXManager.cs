/*
 * Spawns pooled effect prefabs through Recycler, either as children of a given transform or under
 * one shared parent. Positions and rotations passed in are then applied on top of that parent's
 * pose. The shared parent comes from m_ParentToObject at Awake when no name is set. Otherwise it
 * is found by name on first use and cached in a static field.
 */
using UnityEngine;

public class VFXManager : MonoBehaviour
{	
	private static VFXManager s_poSingleton = null;
	
	public GameObject m_ParentToObject;
	public string m_ParentToObjectName;
	private static Transform m_Transform;
	private static Transform m_PlayAtPositionTransform;
	public static Transform poGetTransform() { return m_Transform; }
	
	void Awake()
	{
		if(s_poSingleton != null)
		{
			Destroy (this);
			return;
		}
		s_poSingleton = this;
		m_Transform = transform;
		
		// A non-empty name takes priority, and the object reference is used only when the name is
		// empty.
		if(m_ParentToObjectName.Length <= 0 && m_ParentToObject)
		{
			m_PlayAtPositionTransform = m_ParentToObject.transform;
		}
	}
	
	public static Transform poPlayAtPosition(Object poPrefab, Transform poPositionTransform) {
		if(!poPositionTransform) return null;
		
		return poPlayAtPosition(poPrefab, poPositionTransform.position, poPositionTransform.rotation);
	}
	public static Transform poPlayAtPosition(Object poPrefab, Vector3 vecPosition, Quaternion oRotation)
	{
		// The lookup repeats on each call until the object is found. Until then, every call
		// returns null.
		if(!m_PlayAtPositionTransform && s_poSingleton.m_ParentToObjectName.Length > 0)
		{
			GameObject poParentObject = GameObject.Find(s_poSingleton.m_ParentToObjectName);
			if(poParentObject)
			{
				m_PlayAtPositionTransform = poParentObject.transform;
			}
		}
		if(!m_PlayAtPositionTransform) return null;
		
		// Parent
		Transform poTransform = poPlayAttached(poPrefab, m_PlayAtPositionTransform, true);
		if(!poTransform) return null;
		
		// Set position now that we have the object spawned somewhere
		poTransform.position += vecPosition;
		
		// Now apply rotation from prefab
		Quaternion oDesiredRotation = poTransform.rotation * oRotation;
		
		if(poTransform.rotation != oDesiredRotation)
			poTransform.rotation = oDesiredRotation;
		return poTransform;
	}
	
	public static Transform poPlayAttached(Object poPrefab, Transform poParentTransform, bool bAutoDestruct)
	{
		if(!poPrefab || ! poParentTransform) return null;
		
		// The pooled object is looked up by the prefab's name and placed at the parent's pose as
		// its child.
		Transform spawn = Recycler.poGetObject(
			poPrefab.name, poParentTransform.position, poParentTransform.rotation, poParentTransform);
		if(spawn)
		{
			// The auto-destruct setting is applied only if the spawned object has that component.
			VFXAutoDestruct vfxAutoDestruct = VFXAutoDestruct.poGetVFXAutoDestruct(spawn.gameObject);
			if(vfxAutoDestruct)
			{
				vfxAutoDestruct.vSetAutoDestruct(bAutoDestruct);
			}
			return spawn;
		}
		else
		{
			return null;
		}
	}
}
