using UnityEngine;

/// <summary>
/// The AAR screen's count of the coins taken in the run (SessionData.nGetRunCoins), counted up on its label over
/// m_CountTime (real time), with AudioManager's coin increment loop ticking while it counts.
/// </summary>
public class AARCoinCount : MonoBehaviour
{
	public UILabel m_Label;
	public AudioClip m_SoundCount;
	public float m_CountTime = 1.5f;

	private int m_nTarget;
	private float m_fStartTime = -1.0f;
	private bool m_bCounting;

	private void OnEnable()
	{
		m_nTarget = Mathf.Max(0, SessionData.nGetRunCoins());
		m_Label.text = "0";
		m_fStartTime = -1.0f;
	}

	private void OnDisable()
	{
		vStop();
	}

	// The count begins on the first frame, after the AAR screen's own enabling has reset the looping voice.
	private void Update()
	{
		if (m_fStartTime < 0.0f)
		{
			m_fStartTime = Time.realtimeSinceStartup;
			m_bCounting = m_nTarget > 0;
			if (m_bCounting)
			{
				AudioManager.vPlayCoinIncrementLoop(m_SoundCount);
			}
		}
		if (!m_bCounting)
		{
			return;
		}
		float fPart = Mathf.Clamp01((Time.realtimeSinceStartup - m_fStartTime) / m_CountTime);
		m_Label.text = ((int)(m_nTarget * fPart)).ToString();
		if (fPart >= 1.0f)
		{
			vStop();
		}
	}

	private void vStop()
	{
		if (m_bCounting)
		{
			m_bCounting = false;
			AudioManager.vStopLoopingUISound();
		}
	}
}
