// Stand-in for NGUI 2.x's UIWidget: the base of labels and sprites (color, alpha, pivot); nothing is drawn.
using UnityEngine;

public abstract class UIWidget : MonoBehaviour
{
	[SerializeField] Color m_colColor = Color.white;

	Transform m_poTrans;

	public Color color
	{
		get { return m_colColor; }
		set { m_colColor = value; }
	}

	public float alpha
	{
		get { return m_colColor.a; }
		set { m_colColor.a = value; }
	}

	public Transform cachedTransform
	{
		get
		{
			if (m_poTrans == null)
			{
				m_poTrans = transform;
			}
			return m_poTrans;
		}
	}

	/// <summary>
	/// Size of the widget in its own local units, before its transform's scale (NGUI 2.x: a sprite is 1x1 and is
	/// sized by localScale; a label is measured in multiples of its font size).
	/// </summary>
	public virtual Vector2 relativeSize
	{
		get { return Vector2.one; }
	}

	/// <summary>
	/// Where the origin sits inside the widget's box: always centred (x and y 0.5).
	/// </summary>
	public Vector2 pivotOffset
	{
		get { return new Vector2(0.5f, 0.5f); }
	}

	/// <summary>
	/// Nothing is rendered, so there is no geometry to rebuild.
	/// </summary>
	public virtual void MarkAsChanged()
	{
	}

	/// <summary>
	/// Rounds the local position to whole pixels, as NGUI does before sizing.
	/// </summary>
	public virtual void MakePixelPerfect()
	{
		Vector3 vecPos = cachedTransform.localPosition;
		vecPos.x = Mathf.RoundToInt(vecPos.x);
		vecPos.y = Mathf.RoundToInt(vecPos.y);
		cachedTransform.localPosition = vecPos;
	}
}
