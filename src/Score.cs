using UnityEngine;

/// <summary>
/// Shows the run's score (the session value of the Score stat) on its label.
/// </summary>
public class Score : MonoBehaviour
{
	public UILabel m_Label;

	private Stat m_StatScore = null;
	private int m_nShown = -1;

	void OnEnable()
	{
		m_nShown = -1;
	}

	void Update()
	{
		int nScore = (int)StatManager.fGetStatSession(ref m_StatScore, EStat.Score);
		if (nScore != m_nShown && m_Label)
		{
			m_nShown = nScore;
			m_Label.text = nScore.ToString();
		}
	}
}
