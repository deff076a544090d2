/*
 * Shows a random subset of this object's children each time it is enabled. On the first run it
 * stores every current child in a list and hides them all. Then it turns on a random number of
 * them, between the min and max fields and capped at the list size. Disabling hides all children,
 * so each re-enable draws a fresh subset. If there are no children at the first run, the component
 * destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnvObjectManager : MonoBehaviour
{
	public	int			m_MinEnvObjects;
	public	int			m_MaxEnvObjects;

	private	Transform	m_Transform;
	private	bool		m_Initialized;
	private	List<GameObject>	m_Objects = new List<GameObject>();
	
	// Use this for initialization
	void Awake ()
	{
		m_Transform = this.transform;
	}

	void OnEnable()
	{
		StartCoroutine(vGetReady());
	}
	
	void OnDisable()
	{
		for (int nChild = m_Transform.childCount - 1; nChild >= 0; nChild--)
		{
			GameObject	poChild = m_Transform.GetChild(nChild).gameObject;
			poChild.SetActive(false);
		}
	}
	
	IEnumerator vGetReady()
	{
		// This first yield delays the setup by one frame after OnEnable.
		yield return true;
		
		if (!m_Initialized)
		{
			//Get all our environmental objects and put them in a list, if we haven't already
			int nChild = m_Transform.childCount - 1;
			while (nChild >= 0)
			{
				GameObject	poObject = m_Transform.GetChild(nChild).gameObject;
				m_Objects.Add(poObject);
				poObject.SetActive(false);
				nChild--;
			}
			m_Initialized = true;
		}
		
		// This count is checked after initialization, so a component that found no children
		// removes itself.
		if (m_Objects.Count <= 0)
		{
			Destroy(this);
		}
		else
		{
			// randomly choose how many monsters to activate
			List<GameObject> apoTempObject = new List<GameObject>(m_Objects.Count);
			foreach (GameObject poObject in m_Objects)
			{
				apoTempObject.Add(poObject);
			}
			
			// Random.Range with ints excludes its upper bound, so one is added to both caps. For
			// example, min 2, max 4 and 3 children gives Range(2, 4), which yields 2 or 3.
			int	nObjectsToEnable = Random.Range(Mathf.Min(m_MinEnvObjects, apoTempObject.Count), Mathf.Min(m_MaxEnvObjects + 1, apoTempObject.Count + 1));
			while (nObjectsToEnable > 0)
			{
				// randomly choose the monsters to activate
				int	nObject = Random.Range(0, apoTempObject.Count);
				apoTempObject[nObject].SetActive(true);
				// The chosen object is removed from the copy so it cannot be picked twice.
				apoTempObject.RemoveAt(nObject);
				nObjectsToEnable--;
			}
		}

		yield return true;
	}
}
