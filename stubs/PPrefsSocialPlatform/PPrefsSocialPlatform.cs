// Stand-in for the third-party PPrefsSocialPlatform: a local ISocialPlatform kept in PlayerPrefs.
// One local user who always signs in. Scores are kept per leaderboard under "PPrefsSocial.Scores.<board>" as
// ';'-separated entries "userId|value|dateTicks", one a user (the best reported); achievements under
// "PPrefsSocial.Achievements" as ';'-separated entries "id|percent" (the highest progress reported is kept).
using System;
using System.Collections.Generic;
using System.Globalization;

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
			Debug.Log("PPrefsSocial: signed in as " + m_poLocalUser.id);
			if (callback != null)
			{
				callback(true);
			}
		}

		#endregion

		#region Scores

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			// One entry per user: the local user's is replaced only by a higher score.
			string szUserId = szClean(m_poLocalUser.id);
			string szKept = szUserId + "|" + score.ToString(CultureInfo.InvariantCulture) + "|" + DateTime.Now.Ticks.ToString(CultureInfo.InvariantCulture);
			string szOthers = string.Empty;
			foreach (string szEntry in PlayerPrefs.GetString(c_szScoresKey + board, string.Empty).Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
			{
				string[] aFields = szEntry.Split('|');
				if (aFields[0] != szUserId)
				{
					szOthers += ";" + szEntry;
				}
				else if (long.Parse(aFields[1], CultureInfo.InvariantCulture) >= score)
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
				long nValue = long.Parse(aFields[1], CultureInfo.InvariantCulture);
				DateTime oDate = new DateTime(long.Parse(aFields[2], CultureInfo.InvariantCulture));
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
			return new PPrefsAchievement(string.Empty, 0.0);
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
				lstAchievements.Add(new PPrefsAchievement(szId, progress));
			}
			else if (progress > poFound.percentCompleted)
			{
				poFound.percentCompleted = progress;
			}

			string szEntries = string.Empty;
			foreach (PPrefsAchievement poAchievement in lstAchievements)
			{
				szEntries += (szEntries.Length == 0 ? "" : ";") + poAchievement.id + "|"
					+ poAchievement.percentCompleted.ToString("R", CultureInfo.InvariantCulture);
			}
			PlayerPrefs.SetString(c_szAchievementsKey, szEntries);

			if (callback != null)
			{
				callback(true);
			}
		}

		public void LoadAchievements(Action<IAchievement[]> callback)
		{
			callback(lstLoadAchievements().ToArray());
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
				lstAchievements.Add(new PPrefsAchievement(aFields[0], fPercent));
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
