/*
 * When enabled while DeviceManager reports non-HD objects, starts a coroutine that either destroys
 * its whole GameObject, or destroys the listed objects, the children of listed parents and
 * same-object components named by type, one per frame, and then removes this component.
 */
using UnityEngine;
using System.Collections;

public class DestroyOnSD : MonoBehaviour 
{
	public bool m_DestroyThisObject 		= false;
	public GameObject[] m_DestroyObjects 	= null;
	public GameObject[] m_DestroyChildren 	= null;
	public string[]		m_DestroyComponent 	= null;
	
	void OnEnable()
	{
		if(!DeviceManager.m_UsingHDObjects)
		{
			StartCoroutine( vDestroyStuff() );
		}
	}
	
	IEnumerator vDestroyStuff()
	{
		if(m_DestroyThisObject)
		{
			Destroy(this.gameObject);
			yield break;
		}
		
		foreach(GameObject poObject in m_DestroyObjects)
		{
			if(poObject)
			{
				Destroy(poObject);
				yield return null;
			}
		}
		
		foreach(GameObject poParentObject in m_DestroyChildren)
		{
			if(poParentObject)
			{
				Transform poParentTransform = poParentObject.transform;
				// Children are visited from the last index down, so the indices still to be
				// visited stay valid as destroyed children leave the parent.
				int nChild = (poParentTransform.childCount - 1);
				for( ; nChild >= 0; --nChild)
				{
					Destroy(poParentTransform.GetChild(nChild).gameObject);
					yield return null;
				}
			}
		}
		foreach(string szComponent in m_DestroyComponent)
		{
			foreach(Component poComponent in this.gameObject.GetComponents(System.Type.GetType(szComponent)))
			{
				Destroy(poComponent);
				yield return null;
			}
		}
		Destroy(this);
	}
}
