using UnityEngine;

/// <summary>
/// A coins label (the store's coins button, the HUD): shows the coins held.
/// </summary>
public class StoreCoinsLabel : MonoBehaviour
{
	public UILabel m_Label;

	private void Update()
	{
		m_Label.text = PersistentData.nCoins.ToString();
	}
}
