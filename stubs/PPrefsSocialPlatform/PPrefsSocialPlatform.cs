// Stand-in for the third-party PPrefsSocialPlatform: a local ISocialPlatform kept in PlayerPrefs.
// One local user who always signs in. Scores are kept per leaderboard under "PPrefsSocial.Scores.<board>" as
// ';'-separated entries "userId|userName|value|dateTicks", one a user (the best reported); achievements under
// "PPrefsSocial.Achievements" as ';'-separated entries "id|percent|dateTicks" (the highest progress reported is kept).
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine.SocialPlatforms.Impl;

namespace UnityEngine.SocialPlatforms.PPrefs
{
	public class PPrefsSocialPlatform : ISocialPlatform
	{
		private const string c_szScoresKey = "PPrefsSocial.Scores.";
		private const string c_szAchievementsKey = "PPrefsSocial.Achievements";

		private PPrefsLocalUser m_poLocalUser;

		public PPrefsSocialPlatform()
		{
			m_poLocalUser = new PPrefsLocalUser(this);
		}

		public ILocalUser localUser
		{
			get
			{
				return m_poLocalUser;
			}
		}

		#region Users

		public void Authenticate(ILocalUser user, Action<bool> callback)
		{
			m_poLocalUser.vSignIn();
			Debug.Log("PPrefsSocial: signed in as " + m_poLocalUser.userName);
			if (callback != null)
			{
				callback(true);
			}
		}

		public void LoadFriends(ILocalUser user, Action<bool> callback)
		{
			if (callback != null)
			{
				callback(true);
			}
		}

		public void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback)
		{
			List<IUserProfile> lstUsers = new List<IUserProfile>();
			foreach (string szId in userIDs)
			{
				if (szId == m_poLocalUser.id)
				{
					lstUsers.Add(m_poLocalUser);
				}
			}
			if (callback != null)
			{
				callback(lstUsers.ToArray());
			}
		}

		#endregion

		#region Scores

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			// One entry per user: the local user's is replaced only by a higher score.
			string szUserId = szClean(m_poLocalUser.id);
			string szKept = szUserId + "|" + szClean(m_poLocalUser.userName) + "|"
				+ score.ToString(CultureInfo.InvariantCulture) + "|" + DateTime.Now.Ticks.ToString(CultureInfo.InvariantCulture);
			string szOthers = string.Empty;
			foreach (string szEntry in PlayerPrefs.GetString(c_szScoresKey + board, string.Empty).Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
			{
				string[] aFields = szEntry.Split('|');
				if (aFields[0] != szUserId)
				{
					szOthers += ";" + szEntry;
				}
				else if (long.Parse(aFields[2], CultureInfo.InvariantCulture) >= score)
				{
					szKept = szEntry;
				}
			}
			PlayerPrefs.SetString(c_szScoresKey + board, szKept + szOthers);
			Debug.Log("PPrefsSocial: score " + score + " reported to " + board);
			if (callback != null)
			{
				callback(true);
			}
		}

		public void LoadScores(string leaderboardID, Action<IScore[]> callback)
		{
			IScore[] aScores = aLoadScores(leaderboardID);
			if (callback != null)
			{
				callback(aScores);
			}
		}

		public void LoadScores(ILeaderboard board, Action<bool> callback)
		{
			Leaderboard poLeaderboard = board as Leaderboard;
			if (poLeaderboard != null)
			{
				poLeaderboard.SetScores(aLoadScores(board.id));
			}
			if (callback != null)
			{
				callback(poLeaderboard != null);
			}
		}

		public ILeaderboard CreateLeaderboard()
		{
			return new Leaderboard();
		}

		public bool GetLoading(ILeaderboard board)
		{
			return false;
		}

		// The platform's screens are the game's own scenes "LeaderboardMenu" and "AchievementsMenu", loaded once.
		public void ShowLeaderboardUI()
		{
			Debug.Log("PPrefsSocial: show leaderboard UI");
			vShowScene("LeaderboardMenu");
		}

		private static void vShowScene(string szScene)
		{
			if (GameObject.Find("/Root_" + szScene) == null)
			{
				Application.LoadLevelAdditive(szScene);
			}
		}

		// The board's scores, best first (equal values: earlier first), ranked from 1.
		private IScore[] aLoadScores(string szBoard)
		{
			List<PPrefsScore> lstScores = new List<PPrefsScore>();
			foreach (string szEntry in PlayerPrefs.GetString(c_szScoresKey + szBoard, string.Empty).Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
			{
				string[] aFields = szEntry.Split('|');
				long nValue = long.Parse(aFields[2], CultureInfo.InvariantCulture);
				DateTime oDate = new DateTime(long.Parse(aFields[3], CultureInfo.InvariantCulture));
				lstScores.Add(new PPrefsScore(this, szBoard, nValue, aFields[0], oDate));
			}

			List<PPrefsScore> lstSorted = new List<PPrefsScore>();
			foreach (PPrefsScore poScore in lstScores)
			{
				int nIndex = 0;
				while (nIndex < lstSorted.Count && (lstSorted[nIndex].value > poScore.value
					|| (lstSorted[nIndex].value == poScore.value && lstSorted[nIndex].date <= poScore.date)))
				{
					++nIndex;
				}
				lstSorted.Insert(nIndex, poScore);
			}

			IScore[] aScores = new IScore[lstSorted.Count];
			for (int nIndex = 0; nIndex < lstSorted.Count; ++nIndex)
			{
				lstSorted[nIndex].vSetRank(nIndex + 1);
				aScores[nIndex] = lstSorted[nIndex];
			}
			return aScores;
		}

		#endregion

		#region Achievements

		public IAchievement CreateAchievement()
		{
			return new PPrefsAchievement(this, string.Empty, 0.0, DateTime.MinValue);
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			string szId = szClean(achievementID);
			List<PPrefsAchievement> lstAchievements = lstLoadAchievements();
			PPrefsAchievement poFound = null;
			foreach (PPrefsAchievement poAchievement in lstAchievements)
			{
				if (poAchievement.id == szId)
				{
					poFound = poAchievement;
				}
			}

			if (poFound == null)
			{
				lstAchievements.Add(new PPrefsAchievement(this, szId, progress, DateTime.Now));
			}
			else if (progress > poFound.percentCompleted)
			{
				poFound.percentCompleted = progress;
				poFound.vSetLastReportedDate(DateTime.Now);
			}

			string szEntries = string.Empty;
			foreach (PPrefsAchievement poAchievement in lstAchievements)
			{
				szEntries += (szEntries.Length == 0 ? "" : ";") + poAchievement.id + "|"
					+ poAchievement.percentCompleted.ToString("R", CultureInfo.InvariantCulture) + "|"
					+ poAchievement.lastReportedDate.Ticks.ToString(CultureInfo.InvariantCulture);
			}
			PlayerPrefs.SetString(c_szAchievementsKey, szEntries);

			if (callback != null)
			{
				callback(true);
			}
		}

		public void LoadAchievements(Action<IAchievement[]> callback)
		{
			IAchievement[] aAchievements = lstLoadAchievements().ToArray();
			if (callback != null)
			{
				callback(aAchievements);
			}
		}

		public void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback)
		{
			if (callback != null)
			{
				callback(new IAchievementDescription[0]);
			}
		}

		public void ShowAchievementsUI()
		{
			Debug.Log("PPrefsSocial: show achievements UI");
			vShowScene("AchievementsMenu");
		}

		private List<PPrefsAchievement> lstLoadAchievements()
		{
			List<PPrefsAchievement> lstAchievements = new List<PPrefsAchievement>();
			foreach (string szEntry in PlayerPrefs.GetString(c_szAchievementsKey, string.Empty).Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
			{
				string[] aFields = szEntry.Split('|');
				double fPercent = double.Parse(aFields[1], CultureInfo.InvariantCulture);
				DateTime oDate = new DateTime(long.Parse(aFields[2], CultureInfo.InvariantCulture));
				lstAchievements.Add(new PPrefsAchievement(this, aFields[0], fPercent, oDate));
			}
			return lstAchievements;
		}

		#endregion

		// Keeps the separators of the text encoding out of a stored field.
		private static string szClean(string szText)
		{
			return szText.Replace('|', ' ').Replace(';', ' ');
		}
	}
}
