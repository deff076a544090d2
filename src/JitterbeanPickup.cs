using UnityEngine;

/// <summary>
/// The Jitterbean pick-up on the path: when LeVamp comes within m_CollectRadius, the HUD shows a Jitterbean to tap
/// (HUD.SpawnJitterbeanPowerup), and the pick-up goes back to the Recycler.
/// </summary>
public class JitterbeanPickup : MonoBehaviour
{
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
			HUD.SpawnJitterbeanPowerup();
			Recycler.vRecycle(transform);
		}
	}
}
