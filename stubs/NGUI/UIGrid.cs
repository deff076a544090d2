// Stand-in for NGUI 2.x's UIGrid: lays out its active children on one line of fixed-width cells.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;

	void Start()
	{
		Reposition();
	}

	/// <summary>
	/// Active child n goes to x = cellWidth * n, y = 0, on one line; z is kept.
	/// </summary>
	public void Reposition()
	{
		List<Transform> listChildren = NGUITools.listGetChildren(transform, true, false);
		for (int i = 0; i < listChildren.Count; ++i)
		{
			Transform poChild = listChildren[i];
			poChild.localPosition = new Vector3(cellWidth * i, 0f, poChild.localPosition.z);
		}
	}
}
