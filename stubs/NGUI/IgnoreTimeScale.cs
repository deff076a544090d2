// Stand-in for NGUI 2.x's IgnoreTimeScale: a MonoBehaviour base that measures unscaled (real) time between updates.
using UnityEngine;

public class IgnoreTimeScale : MonoBehaviour
{
	float m_fTimeStart = 0f;
	float m_fTimeDelta = 0f;
	bool m_bTimeStarted = false;

	protected virtual void OnEnable()
	{
		m_bTimeStarted = true;
		m_fTimeDelta = 0f;
		m_fTimeStart = Time.realtimeSinceStartup;
	}

	/// <summary>
	/// Real time since the previous call (or since OnEnable), at most one second, whatever Time.timeScale is.
	/// </summary>
	protected float UpdateRealTimeDelta()
	{
		float fNow = Time.realtimeSinceStartup;
		if (m_bTimeStarted)
		{
			m_fTimeDelta = Mathf.Clamp(fNow - m_fTimeStart, 0f, 1f);
		}
		else
		{
			m_bTimeStarted = true;
			m_fTimeDelta = 0f;
		}
		m_fTimeStart = fNow;
		return m_fTimeDelta;
	}
}
