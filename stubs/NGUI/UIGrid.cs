// Stand-in for NGUI 2.x's UIGrid: lays out its active children on fixed-size cells.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement
	{
		Horizontal,
		Vertical,
	}

	public Arrangement arrangement = Arrangement.Horizontal;
	/// <summary>
	/// Cells per line before starting the next one (0: a single line).
	/// </summary>
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	/// <summary>
	/// Orders the children by name instead of child order.
	/// </summary>
	public bool sorted = false;
	public bool hideInactive = true;
	/// <summary>
	/// Set to reposition at the next Update.
	/// </summary>
	public bool repositionNow = false;

	void Start()
	{
		Reposition();
	}

	void Update()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	/// <summary>
	/// Child n goes to cell n: x = cellWidth * column, y = -cellHeight * line (columns and lines swap when
	/// Vertical); z is kept.
	/// </summary>
	public void Reposition()
	{
		List<Transform> listChildren = NGUITools.listGetChildren(transform, hideInactive, sorted);
		int nX = 0;
		int nY = 0;
		for (int i = 0; i < listChildren.Count; ++i)
		{
			Transform poChild = listChildren[i];
			float fDepth = poChild.localPosition.z;
			if (arrangement == Arrangement.Horizontal)
			{
				poChild.localPosition = new Vector3(cellWidth * nX, -cellHeight * nY, fDepth);
			}
			else
			{
				poChild.localPosition = new Vector3(cellWidth * nY, -cellHeight * nX, fDepth);
			}
			if (++nX >= maxPerLine && maxPerLine > 0)
			{
				nX = 0;
				++nY;
			}
		}
	}
}
