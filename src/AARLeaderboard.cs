/*
 * Shows the top five scores of the score leaderboard in an NGUI table each time this object is
 * enabled. OnEnable starts a coroutine that waits a frame, shows the friends list, asks
 * SocialManager to load the leaderboard for the current platform, adds a loading placeholder entry
 * and polls until loading finishes. vSetupLeaderboard then copies, sorts and trims the scores,
 * measures the widest score and rank text with the placeholder's label, and adds a rank, user and
 * score entry per score. Each entry is tracked so OnDisable can destroy it, so the next enable
 * rebuilds from scratch.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class AARLeaderboard : MonoBehaviour {

	public GameObject m_AddFriendsButton;
	public GameObject m_FriendsList;
	public GameObject m_EntryPrefab;
	public AARScreen m_AARScreen;

	private UITable m_oTable;
	private GameObject m_LoadingScoresEntry;
	/// <summary>
	/// Holds every rank, user and score entry made by vSetupLeaderboard; the loading placeholder is
	/// kept separately in m_LoadingScoresEntry.
	/// </summary>
	private ArrayList m_alEntries;
	
	/// <summary>
	/// Total pixel width shared by the three columns; the user column gets whatever is left after
	/// the rank and score columns and four table paddings.
	/// </summary>
	public int m_leaderboardTableWidth = 750;
	
	private void OnEnable()
	{
		// Created once and then reused, since OnDisable only clears it.
		if(m_alEntries == null)
			m_alEntries = new ArrayList();

		// Started by name and halted by StopAllCoroutines in OnDisable if the object is disabled
		// while still waiting.
		StartCoroutine("vWaitForSocial");
	}

	private IEnumerator vWaitForSocial()
	{
		yield return true;

		m_AddFriendsButton.SetActive(false);
		m_FriendsList.SetActive(true);

		// Only GameCircle chooses m_LeaderboardBest; Google Play and every other platform load
		// m_LeaderboardBestGoogle.
		switch(SocialManager.ePlatform)
		{
			case SocialManager.ESocialPlatform.GameCircle:
                SocialManager.LoadLeaderboard(StatManager.poGetStat(EStat.Score).m_LeaderboardBest);
				break;
			case SocialManager.ESocialPlatform.GooglePlay:
                SocialManager.LoadLeaderboard(StatManager.poGetStat(EStat.Score).m_LeaderboardBestGoogle);
				break;
			default:
                SocialManager.LoadLeaderboard(StatManager.poGetStat(EStat.Score).m_LeaderboardBestGoogle);
				break;
		}
		
		m_oTable = m_FriendsList.GetComponent<UITable>();

        // This placeholder shows while loading and its label later serves as the measuring tool in
        // vSetupLeaderboard, so it must still exist when that runs.
        m_LoadingScoresEntry = NGUITools.AddChild(m_oTable.gameObject, m_EntryPrefab);
        UILabel oLabel = m_LoadingScoresEntry.GetComponentInChildren<UILabel>();
		string loadingText;
		if(Localization.instance)
        	loadingText = Localization.instance.Get("AAR_LoadingScores");
		else
			loadingText = "Loading...";
		oLabel.text = loadingText;

		// Polls once per frame with no timeout, so the loading text stays until SocialManager
		// reports the leaderboard loaded.
		while(!SocialManager.LeaderboardLoaded()) {
			yield return null;
		}

		vSetupLeaderboard();
	}
	
	private void vSetupLeaderboard()
	{
		Stat oTmp = null;

		int iStatSession = (int)StatManager.fGetStatSession(ref oTmp, EStat.Score);
		int iStatBest = (int)StatManager.fGetStatBest(ref oTmp, EStat.Score);
		int iGutterSpacing = 0;
		int iScoreLengthNeeded = 0;
		int iRankLengthNeeded = 0;

		int iTotalSpacing = m_leaderboardTableWidth;

		// Need to copy the scores to the right type.
		List<ScoreInfo> scores = new List<ScoreInfo>();
		foreach(ScoreInfo score in SocialManager.m_LoadedScores.Values)
		{
			scores.Add(score);
		}
		// Order comes from SortScores; only the first five after sorting are shown.
		SocialManager.SortScores(ref scores);

		if (scores.Count > 5) {
			scores = scores.GetRange(0, 5);
		}

		int iPixelsPerCharacter;
		UILabel oLabel = m_LoadingScoresEntry.GetComponentInChildren<UILabel>();
		oLabel.text = Localization.instance.Get("elipsis");
		// The printed width of the ellipsis, scaled by the label's local scale, becomes the gutter
		// kept free when a user name is trimmed.
		Vector2 anchoredSize = oLabel.font.CalculatePrintedSize(oLabel.text, true, UIFont.SymbolStyle.Uncolored);
		iGutterSpacing = Mathf.FloorToInt(anchoredSize.x * oLabel.cachedTransform.localScale.x);

		// Find the lengths that we need to have for each of the data type columns.
		foreach(ScoreInfo score in scores)
		{
			// The widest printed score and the widest rank text become their columns' line widths,
			// e.g. scores printing at 60 and 84 pixels leave iScoreLengthNeeded at 84.
			oLabel.text = score.value.ToString();
			Vector2 printedScoreSize = oLabel.font.CalculatePrintedSize(oLabel.text, true, UIFont.SymbolStyle.Uncolored);
			iPixelsPerCharacter = Mathf.FloorToInt(printedScoreSize.x * oLabel.cachedTransform.localScale.x);
			if(iScoreLengthNeeded < iPixelsPerCharacter)
				iScoreLengthNeeded = iPixelsPerCharacter;

			if(score.rank > 0)
				oLabel.text = score.rank.ToString();
			else
				oLabel.text = Localization.instance.Get("AAR_unranked");
			Vector2 printedRankSize = oLabel.font.CalculatePrintedSize(oLabel.text, true, UIFont.SymbolStyle.Uncolored);
			iPixelsPerCharacter = Mathf.FloorToInt(printedRankSize.x * oLabel.cachedTransform.localScale.x);
			if(iRankLengthNeeded < iPixelsPerCharacter)
				iRankLengthNeeded = iPixelsPerCharacter;
		}

		// Hidden only after measuring, because the measurements used its label.
		m_LoadingScoresEntry.SetActive(false);

		// Now find the lenth in pixels/characters that we have left for
		// the username/date column.
		int iUserDateLengthAvailable = iTotalSpacing 
			- (iScoreLengthNeeded + iRankLengthNeeded + Mathf.FloorToInt(m_oTable.padding.x) * 4);
		for(int i = 0; i < scores.Count; i++)
		{
			ScoreInfo oScore = scores[i];
			// Rank is overwritten with the 1-based position in the sorted list, so rows read 1 to
			// at most 5.
			oScore.rank = i + 1;
			
			// Each score appends three entries in the order rank, user, score to the table.
			GameObject oRank = NGUITools.AddChild(m_oTable.gameObject, m_EntryPrefab);
			UILabel oLabelRank = oRank.GetComponentInChildren<UILabel>();
            oLabelRank.text = oScore.rank > 0 ? oScore.rank.ToString() : Localization.instance.Get("AAR_unranked");
			oLabelRank.lineWidth = iRankLengthNeeded;
			m_alEntries.Add(oRank);

			GameObject oUserData = NGUITools.AddChild(m_oTable.gameObject, m_EntryPrefab);
			UILabel oLabelUserData = oUserData.GetComponentInChildren<UILabel>();
			switch(SocialManager.ePlatform) {
				case SocialManager.ESocialPlatform.GameCircle:
					oLabelUserData.text = oScore.userID;
					break;
				case SocialManager.ESocialPlatform.GooglePlay:
					// On Google Play the local player's own row is labeled "Me" instead of its
					// user id.
					if(oScore.userID == PlayGameServices.getLocalPlayerInfo().playerId) {
						oLabelUserData.text = "Me";
                    }	else	{
						oLabelUserData.text = oScore.userID;
					}
					break;
				default:
					oLabelUserData.text = oScore.userID;
					break;
			}
			// Do not use the name session level components to calculate the label lenth. This is because
			// too many things affect these sizes. We must calculate this on our own.
			iPixelsPerCharacter = Mathf.FloorToInt(oLabelUserData.font.CalculatePrintedSize(
				oLabelUserData.text, true, UIFont.SymbolStyle.Uncolored).x * oLabelUserData.cachedTransform.localScale.x);

			// A name that is too wide loses one trailing character at a time, re-measured each
			// time, until it plus the ellipsis gutter and one padding fits; then the ellipsis is
			// appended.
			if(iPixelsPerCharacter > iUserDateLengthAvailable)
			{
				while(iUserDateLengthAvailable < iPixelsPerCharacter + iGutterSpacing + m_oTable.padding.x)
				{
					oLabelUserData.text = oLabelUserData.text.Remove(oLabelUserData.text.Length - 1);
					iPixelsPerCharacter = Mathf.FloorToInt(oLabelUserData.font.CalculatePrintedSize(
						oLabelUserData.text, true, UIFont.SymbolStyle.Uncolored).x * oLabelUserData.cachedTransform.localScale.x);
				}

				oLabelUserData.text += Localization.instance.Get("elipsis");
				oLabelUserData.lineWidth = iUserDateLengthAvailable;
			}
			else
			{
				oLabelUserData.lineWidth = iUserDateLengthAvailable;
			}
			m_alEntries.Add(oUserData);
			
			GameObject oScoreData = NGUITools.AddChild(m_oTable.gameObject, m_EntryPrefab);
			UILabel oLabelScoreData = oScoreData.GetComponentInChildren<UILabel>();
			oLabelScoreData.text = oScore.value.ToString();
			oLabelScoreData.lineWidth = iScoreLengthNeeded;

			m_alEntries.Add(oScoreData);
		}

		// Lays out all added entries once, after the loop has created them.
		m_oTable.Reposition();
	}
	
	private void OnDisable()
	{
		// Destroying the entries and the placeholder leaves the table empty for the next OnEnable,
		// and stopping coroutines ends any load still being waited on.
		foreach(GameObject oLabelEntry in m_alEntries)
			Destroy(oLabelEntry);

		m_alEntries.Clear();

		if(m_LoadingScoresEntry != null)
			Destroy(m_LoadingScoresEntry);
		m_LoadingScoresEntry = null;

		StopAllCoroutines();
	}
}
