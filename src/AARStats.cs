using UnityEngine;

/// <summary>
/// The AAR's stats (run, best, total, beaten best) and rank (points to the next; "rank up" while above the rank shown
/// when the AAR last closed), every frame.
/// </summary>
public class AARStats : MonoBehaviour
{
	private const string c_szRankShownKey = "AAR.RankShown";

	public EStat[] m_Stats;
	public UILabel[] m_Labels;
	public UILabel m_RankLabel;
	public UILabel m_RankProgressLabel;
	public GameObject m_RankUp;

	private void Update()
	{
		Localization poText = Localization.instance;
		for (int i = 0; i < m_Stats.Length; i++)
		{
			Stat poStat = StatManager.poGetStat(m_Stats[i]);
			m_Labels[i].text = string.Format(poText.Get("AAR_StatLine"), poStat.m_Text, (int)poStat.fGetSessionValue(),
				(int)poStat.fGetBestValue(), (int)poStat.fGetTotalValue()) + (poStat.m_bImproved ? " " + poText.Get("AAR_NewBest") : string.Empty);
		}
		int nRank = RankManager.nGetRank();
		m_RankLabel.text = RankManager.szGetRank();
		m_RankProgressLabel.text = string.Format(poText.Get("AAR_RankProgress"), RankManager.nGetPoints(),
			RankManager.nGetPointsRequiredForRank(nRank), RankManager.szGetRank(nRank + 1));
		m_RankUp.SetActive(nRank > PlayerPrefs.GetInt(c_szRankShownKey, 0));
	}

	private void OnDisable()
	{
		PlayerPrefs.SetInt(c_szRankShownKey, RankManager.nGetRank());
	}
}
