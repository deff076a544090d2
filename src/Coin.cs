using UnityEngine;

/// <summary>
/// A coin (franc) on the runner's path. LeVamp collects it when he comes within m_CollectRadius: its value goes to the
/// coins held (PersistentData), its sound plays and it goes back to the Recycler. While m_ForceMagnet is set (the
/// Livre Free charm) coins within m_MagnetRadius fly to him. A coin in his plane that he leaves behind uncollected
/// restarts the "Let's be Franc" distance (Treadmill.vResetDistanceAllCoins).
/// </summary>
public class Coin : MonoBehaviour
{
	public static bool m_ForceMagnet = false;

	public int m_Value = 1;
	public float m_CollectRadius = 1.0f;
	public float m_MagnetRadius = 12.0f;
	public float m_MagnetSpeed = 25.0f;
	public AudioHelper.AudioClipContainer m_SoundCollect;

	private Transform m_Transform;
	private bool m_bMagnetised;
	private bool m_bMissed;

	/// <summary>
	/// Shows the coin as the named variant of its VariantList (e.g. "Standard").
	/// </summary>
	public void vSetVariant(string szVariant)
	{
		Variant poVariant = VariantList.poGetVariant(gameObject, szVariant);
		if (poVariant != null)
		{
			poVariant.vActivate();
		}
	}

	private void Awake()
	{
		m_Transform = transform;
	}

	private void OnEnable()
	{
		m_bMagnetised = false;
		m_bMissed = false;
	}

	private void Update()
	{
		float fDeltaTime = Time.deltaTime;
		Transform poVampTransform = LeVamp.poGetTransform();
		if (fDeltaTime <= 0.0f || !SessionData.bGameReady() || !poVampTransform || !LeVamp.poGetHealth().bAlive())
		{
			return;
		}

		Vector3 vecVamp = poVampTransform.position;
		if (m_ForceMagnet && !m_bMagnetised && Vector3.Distance(vecVamp, m_Transform.position) <= m_MagnetRadius)
		{
			m_bMagnetised = true;
		}
		if (m_bMagnetised)
		{
			m_Transform.position = Vector3.MoveTowards(m_Transform.position, vecVamp, m_MagnetSpeed * fDeltaTime);
		}

		if (Vector3.Distance(vecVamp, m_Transform.position) <= m_CollectRadius)
		{
			vCollect();
			return;
		}

		if (!m_bMissed && !m_bMagnetised && m_Transform.position.x < vecVamp.x - m_CollectRadius && LeVamp.bInFrontPlane(m_Transform))
		{
			m_bMissed = true;
			if (Treadmill.poGetInstance())
			{
				Treadmill.poGetInstance().vResetDistanceAllCoins();
			}
		}
	}

	private void vCollect()
	{
		PersistentData.vAdjustCoins(m_Value);
		AudioManager.vPlayCoinCollectSFX(m_SoundCollect, m_Transform);
		Recycler.vRecycle(m_Transform);
	}
}
