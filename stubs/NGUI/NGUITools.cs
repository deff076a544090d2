// Stand-in for NGUI 2.x's NGUITools: helpers to add children from prefabs, (de)activate and destroy objects.
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools
{
	/// <summary>
	/// A copy of the prefab under the parent, on the parent's layer, with a reset local transform.
	/// </summary>
	public static GameObject AddChild(GameObject poParent, GameObject poPrefab)
	{
		GameObject poGo = Object.Instantiate(poPrefab) as GameObject;
		vAttach(poGo, poParent);
		return poGo;
	}

	static void vAttach(GameObject poGo, GameObject poParent)
	{
		if (poGo != null && poParent != null)
		{
			Transform poTrans = poGo.transform;
			poTrans.parent = poParent.transform;
			poTrans.localPosition = Vector3.zero;
			poTrans.localRotation = Quaternion.identity;
			poTrans.localScale = Vector3.one;
			poGo.layer = poParent.layer;
		}
	}

	public static bool GetActive(GameObject poGo)
	{
		return poGo != null && poGo.activeInHierarchy;
	}

	public static void SetActive(GameObject poGo, bool bState)
	{
		if (poGo != null)
		{
			poGo.SetActive(bState);
		}
	}

	public static void SetActiveChildren(GameObject poGo, bool bState)
	{
		Transform poTrans = poGo.transform;
		for (int i = 0, nCount = poTrans.childCount; i < nCount; ++i)
		{
			poTrans.GetChild(i).gameObject.SetActive(bState);
		}
	}

	/// <summary>
	/// Destroys at the end of the frame; a GameObject leaves its parent at once so tables and grids skip it.
	/// </summary>
	public static void Destroy(Object poObject)
	{
		if (poObject != null)
		{
			GameObject poGo = poObject as GameObject;
			if (poGo != null)
			{
				poGo.transform.parent = null;
			}
			Object.Destroy(poObject);
		}
	}

	/// <summary>
	/// Random integer from nMin to nMax, both included.
	/// </summary>
	public static int RandomRange(int nMin, int nMax)
	{
		if (nMin == nMax)
		{
			return nMin;
		}
		return Random.Range(nMin, nMax + 1);
	}

	/// <summary>
	/// Children of the transform in order, without the inactive ones when asked, sorted by name when asked.
	/// </summary>
	internal static List<Transform> listGetChildren(Transform poTrans, bool bHideInactive, bool bSorted)
	{
		List<Transform> listChildren = new List<Transform>();
		for (int i = 0, nCount = poTrans.childCount; i < nCount; ++i)
		{
			Transform poChild = poTrans.GetChild(i);
			if (!bHideInactive || poChild.gameObject.activeSelf)
			{
				listChildren.Add(poChild);
			}
		}
		if (bSorted)
		{
			// Insertion sort keeps equal names in child order.
			for (int i = 1; i < listChildren.Count; ++i)
			{
				Transform poItem = listChildren[i];
				int j = i - 1;
				while (j >= 0 && string.CompareOrdinal(listChildren[j].name, poItem.name) > 0)
				{
					listChildren[j + 1] = listChildren[j];
					--j;
				}
				listChildren[j + 1] = poItem;
			}
		}
		return listChildren;
	}
}
