using UnityEngine;

/// <summary>
/// LeVamp's health points. A run starts at the health that the UpgradeStartingHealth upgrade gives (at least one
/// point, at most m_MaxHealth), as ChaseManager reads it too. Hits take their damage off, unless armour takes the hit;
/// when the last point goes, LeVamp dies and the run ends.
/// </summary>
public class LeVampHealth : MonoBehaviour
{
	public float m_MaxHealth = 3.0f;

	private float m_fHealth;
	private bool m_bArmor;
	private LeVamp m_LeVamp;

	private void Awake()
	{
		m_LeVamp = GetComponent<LeVamp>();
		vReset();
	}

	private void OnEnable()
	{
		vReset();
	}

	/// <summary>
	/// Back to the starting health, without armour.
	/// </summary>
	internal void vReset()
	{
		float fStartingHealth = 1.0f;
		if (UpgradeManager.poGetInstance() != null)
		{
			fStartingHealth = UpgradeManager.fGetUpgradeValue(UpgradeManager.poGetUpgrade("UpgradeStartingHealth"));
		}
		m_fHealth = Mathf.Clamp(fStartingHealth, 1.0f, m_MaxHealth);
		m_bArmor = false;
	}

	public float fGetHealth()
	{
		return m_fHealth;
	}

	public float fGetMaxHealth()
	{
		return m_MaxHealth;
	}

	/// <summary>
	/// Health as a fraction of the maximum, 1 when full.
	/// </summary>
	public float fGetHealthPercent()
	{
		return (m_MaxHealth > 0.0f) ? m_fHealth / m_MaxHealth : 0.0f;
	}

	public bool bAlive()
	{
		return m_fHealth > 0.0f;
	}

	/// <summary>
	/// Sets the health, kept between 0 and the maximum. Reaching 0 kills LeVamp.
	/// </summary>
	public void vSetHealth(float fHealth)
	{
		bool bWasAlive = bAlive();
		m_fHealth = Mathf.Clamp(fHealth, 0.0f, m_MaxHealth);
		if (bWasAlive && !bAlive() && m_LeVamp)
		{
			m_LeVamp.vOnDeath();
		}
	}

	/// <summary>
	/// A hit. Armour takes it whole and is used up; otherwise its damage comes off the health. Returns whether LeVamp
	/// was hurt: false when dead already or when the armour took it.
	/// </summary>
	public bool bGetHurt(SDamageInfo poDamageInfo)
	{
		if (!bAlive())
		{
			return false;
		}
		if (m_bArmor)
		{
			m_bArmor = false;
			return false;
		}
		vSetHealth(m_fHealth - poDamageInfo.m_fDamage);
		return true;
	}

	/// <summary>
	/// The Armored Heart charm: the next hit is taken by the armour.
	/// </summary>
	public void vGiveArmor()
	{
		m_bArmor = true;
	}

	/// <summary>
	/// Holy water on a vampire: it burns him down to his last point (health above one drops to one).
	/// </summary>
	public void vForceHolyWater()
	{
		vSetHealth(Mathf.Min(m_fHealth, 1.0f));
	}
}
