// Stand-in for NGUI 2.x's UITable: lays out its active children in rows and columns, sized by their widget bounds.
using System.Collections.Generic;
using UnityEngine;

public class UITable : MonoBehaviour
{
	/// <summary>
	/// Children per row (0: a single column).
	/// </summary>
	public int columns = 0;
	/// <summary>
	/// Space around each child (pixels), on both sides.
	/// </summary>
	public Vector2 padding = Vector2.zero;
	/// <summary>
	/// Orders the children by name instead of child order.
	/// </summary>
	public bool sorted = false;

	void Start()
	{
		Reposition();
	}

	/// <summary>
	/// Each column is as wide as its widest child, each row as tall as its tallest; a child's box starts at its
	/// cell's corner plus padding. Rows go down (negative y) from the table's origin.
	/// </summary>
	public void Reposition()
	{
		List<Transform> listChildren = NGUITools.listGetChildren(transform, true, sorted);
		int nCount = listChildren.Count;
		if (nCount == 0)
		{
			return;
		}
		int nColumns = (columns > 0) ? Mathf.Min(columns, nCount) : 1;
		int nRows = (nCount + nColumns - 1) / nColumns;
		Vector3[] avecMin = new Vector3[nCount];
		Vector3[] avecMax = new Vector3[nCount];
		float[] afColWidth = new float[nColumns];
		float[] afRowHeight = new float[nRows];
		for (int i = 0; i < nCount; ++i)
		{
			Transform poChild = listChildren[i];
			Bounds poBounds = NGUIMath.CalculateRelativeWidgetBounds(poChild);
			avecMin[i] = Vector3.Scale(poBounds.min, poChild.localScale);
			avecMax[i] = Vector3.Scale(poBounds.max, poChild.localScale);
			afColWidth[i % nColumns] = Mathf.Max(afColWidth[i % nColumns], avecMax[i].x - avecMin[i].x);
			afRowHeight[i / nColumns] = Mathf.Max(afRowHeight[i / nColumns], avecMax[i].y - avecMin[i].y);
		}
		float fY = 0f;
		for (int nRow = 0; nRow < nRows; ++nRow)
		{
			float fX = 0f;
			for (int nCol = 0; nCol < nColumns; ++nCol)
			{
				int i = nRow * nColumns + nCol;
				if (i >= nCount)
				{
					break;
				}
				Transform poChild = listChildren[i];
				Vector3 vecPos = poChild.localPosition;
				vecPos.x = fX + padding.x - avecMin[i].x;
				vecPos.y = -(fY + padding.y) - avecMax[i].y;
				poChild.localPosition = vecPos;
				fX += afColWidth[nCol] + padding.x * 2f;
			}
			fY += afRowHeight[nRow] + padding.y * 2f;
		}
	}
}
