// Stand-in for NGUI 2.x's UISprite: a widget naming a sprite of an atlas; nothing is drawn.
using UnityEngine;

public class UISprite : UIWidget
{
	[SerializeField] UIAtlas m_poAtlas;
	[SerializeField] string m_szSpriteName = "";

	public UIAtlas atlas
	{
		get { return m_poAtlas; }
		set { m_poAtlas = value; }
	}

	public string spriteName
	{
		get { return m_szSpriteName; }
		set { m_szSpriteName = (value != null) ? value : ""; }
	}
}
