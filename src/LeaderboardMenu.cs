/*
 * Fills a leaderboard table with one row per score from the offline leaderboard. OnEnable shows a
 * loading title, then hands a callback to SocialManager.LoadOfflineLeaderboard. The callback
 * clones the template once per score, parents each clone under the table, fills its labels through
 * LeaderboardListItem, and repositions the table. OnDisable destroys those rows, and the exit
 * handler goes back to the Frontend scene.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

public class LeaderboardListItem : MonoBehaviour
{
    public UILabel m_name;
    public UILabel m_rank;
    public UILabel m_date;
    public UILabel m_score;

    public LeaderboardMenu m_menu = null;

    public void SetName(string name)
    {
        if (m_name)
        {
            m_name.text = name;
            m_name.MarkAsChanged();
        }
    }

    public void SetRank(int rank)
    {
        if (m_rank)
        {
            // Rank 3 is shown as "3.".
            m_rank.text = rank.ToString() + ".";
            m_rank.MarkAsChanged();
        }
    }

    public void SetDate(System.DateTime date)
    {
        if (m_date)
        {
            // Month/day/year with no zero padding, so day 5 of month 3 shows as "3/5/" followed by
            // the year.
            m_date.text = (date.Month.ToString() + "/" + date.Day.ToString() + "/" + date.Year.ToString());
            m_date.MarkAsChanged();
        }
    }

    public void SetScore(long score)
    {
        if (m_score)
        {
            m_score.text = score.ToString();
            m_score.MarkAsChanged();
        }
    }
}

public class LeaderboardMenu : MonoBehaviour
{
    public UILabel m_titleLabel;
    public UITable m_itemTable;
    public GameObject m_goTemplate;

    private List<LeaderboardListItem> m_lstEntries = new List<LeaderboardListItem>();

    void OnEnable()
    {
        m_titleLabel.text = Localization.instance.Get("AAR_LoadingScores");
        m_titleLabel.MarkAsChanged();

        Action<IScore[]> LoadScores = (p_aScores) =>
        {
            m_titleLabel.text = Localization.instance.Get("LeaderBoard_01");
            m_titleLabel.MarkAsChanged();

            // Replaced with a new list, so OnDisable later destroys only the rows made by this
            // load.
            m_lstEntries = new List<LeaderboardListItem>();
            
            foreach (IScore score in p_aScores)
            {
                GameObject goItem = (GameObject)Instantiate(m_goTemplate);
                goItem.SetActive(true);
                // The row goes under the table so that Reposition lays it out, and its scale is
                // set back to 1.
                goItem.transform.parent = m_itemTable.transform;
                goItem.transform.localScale = new Vector3(1, 1, 1);
                // The rank is padded to four digits, so rank 7 becomes "0007" and names up to 9999
                // compare in rank order as strings.
                goItem.name = score.rank.ToString().PadLeft(4, '0');
                LeaderboardListItem poListItem = goItem.GetComponent<LeaderboardListItem>();

                poListItem.SetRank(score.rank);
                poListItem.SetName(score.userID);
                poListItem.SetDate(score.date);
                poListItem.SetScore(score.value);

                m_lstEntries.Add(poListItem);
            }

            m_itemTable.Reposition();
        };

        SocialManager.LoadOfflineLeaderboard(LoadScores);
    }

    void OnDisable()
    {
        // Each row object is destroyed and its slot nulled, but the list keeps its count until the
        // next load replaces it.
        for (int i = m_lstEntries.Count - 1; i >= 0; --i)
        {
            Destroy(m_lstEntries[i].gameObject);
            m_lstEntries[i] = null;
        }
    }

    void ExitButtonPressed()
    {
        AudioManager.vFadeInLoopingMusicCue(AudioManager.LoopingMusicCue.FrontEnd, 1.0f);
        SceneManager.LoadScene("Frontend");
        // Unloads only when the scene is loaded.
        if (SceneManager.isSceneLoaded("LeaderboardMenu"))
            SceneManager.UnloadScene("LeaderboardMenu");
        
        CameraManager.Instance().SetActiveCamera("Menu Camera");
    }
}
