// Stand-in for NGUI 2.x's NGUIMath: the bounds of the widgets under a transform, in that transform's local space.
using UnityEngine;

public static class NGUIMath
{
	/// <summary>
	/// Box around every active widget under (and on) poRoot, each widget being its relativeSize placed by its pivot and
	/// carried up through localScale, localRotation and localPosition of its transforms below poRoot. Empty: zero bounds.
	/// </summary>
	public static Bounds CalculateRelativeWidgetBounds(Transform poRoot)
	{
		UIWidget[] apoWidgets = poRoot.GetComponentsInChildren<UIWidget>();
		if (apoWidgets.Length == 0)
		{
			return new Bounds(Vector3.zero, Vector3.zero);
		}
		Vector3 vecMin = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
		Vector3 vecMax = new Vector3(float.MinValue, float.MinValue, float.MinValue);
		for (int i = 0; i < apoWidgets.Length; ++i)
		{
			UIWidget poWidget = apoWidgets[i];
			Vector2 vecSize = poWidget.relativeSize;
			Vector2 vecPivot = poWidget.pivotOffset;
			float fLeft = -vecPivot.x * vecSize.x;
			float fBottom = -vecPivot.y * vecSize.y;
			for (int nCorner = 0; nCorner < 4; ++nCorner)
			{
				Vector3 vecPoint = new Vector3(fLeft + ((nCorner & 1) != 0 ? vecSize.x : 0f), fBottom + ((nCorner & 2) != 0 ? vecSize.y : 0f), 0f);
				for (Transform poTrans = poWidget.transform; poTrans != null && poTrans != poRoot; poTrans = poTrans.parent)
				{
					vecPoint = poTrans.localRotation * Vector3.Scale(vecPoint, poTrans.localScale) + poTrans.localPosition;
				}
				vecMin = Vector3.Min(vecMin, vecPoint);
				vecMax = Vector3.Max(vecMax, vecPoint);
			}
		}
		return new Bounds((vecMin + vecMax) * 0.5f, vecMax - vecMin);
	}
}
