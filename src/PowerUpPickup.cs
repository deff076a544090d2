using UnityEngine;

/// <summary>
/// A power-up pick-up on the path: when LeVamp comes within m_CollectRadius, its power-up (m_PowerUp) starts, and the
/// pick-up goes back to the Recycler. The Jitterbean's is not given here: the HUD shows a Jitterbean to tap
/// (HUD.SpawnJitterbeanPowerup).
/// </summary>
public class PowerUpPickup : MonoBehaviour
{
	public EPowerUp m_PowerUp = EPowerUp.Jitterbean;
	public float m_CollectRadius = 1.5f;

	private void Update()
	{
		Transform poVamp = LeVamp.poGetTransform();
		if (Time.deltaTime <= 0.0f || !SessionData.bGameReady() || !poVamp || !LeVamp.poGetHealth().bAlive())
		{
			return;
		}
		if (Vector3.Distance(poVamp.position, transform.position) <= m_CollectRadius)
		{
			if (m_PowerUp == EPowerUp.Jitterbean)
			{
				HUD.SpawnJitterbeanPowerup();
			}
			else
			{
				PowerUpManager.vAddPowerUp(m_PowerUp);
			}
			Recycler.vRecycle(transform);
		}
	}
}
