using UnityEngine;

/// <summary>
/// The power-up part of the HUD: its background, shown while a power-up runs (PowerUpManager), hidden with the HUD
/// and shown again with it.
/// </summary>
public class PowerUpsHUDManager : MonoBehaviour
{
	public GameObject m_Background;

	private static PowerUpsHUDManager s_poSingleton = null;

	public static PowerUpsHUDManager poGetInstance()
	{
		return s_poSingleton;
	}

	private void OnEnable()
	{
		s_poSingleton = this;
		ShowBackground(PowerUpManager.bAnyPowerUpActive());
	}

	public void ShowBackground(bool bShow)
	{
		m_Background.SetActive(bShow);
	}
}
