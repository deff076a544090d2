// Stand-in for NGUI 2.x's UIAtlas: a sprite atlas reference that can forward to a replacement (SD/HD swap); no textures.
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	[SerializeField] UIAtlas m_poReplacement;

	public UIAtlas replacement
	{
		get { return m_poReplacement; }
		set { m_poReplacement = (value != this) ? value : null; }
	}
}
