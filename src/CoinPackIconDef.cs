/// <summary>
/// The icon the store shows for a coin pack whose size is at most m_UsedWhenSizeAtOrBelow.
/// </summary>
[System.Serializable]
public class CoinPackIconDef
{
	public int m_UsedWhenSizeAtOrBelow;
	public UISprite m_CoinPackIcon;
}
