// Stand-in for PPrefsSocialPlatform's score: one stored leaderboard entry (IScore).
using System;
using System.Globalization;

namespace UnityEngine.SocialPlatforms.PPrefs
{
	public class PPrefsScore : IScore
	{
		private PPrefsSocialPlatform m_poPlatform;
		private DateTime m_oDate;
		private string m_szUserId;
		private int m_nRank = 0;

		public PPrefsScore(PPrefsSocialPlatform poPlatform, string szBoard, long nValue, string szUserId, DateTime oDate)
		{
			m_poPlatform = poPlatform;
			leaderboardID = szBoard;
			value = nValue;
			m_szUserId = szUserId;
			m_oDate = oDate;
		}

		public void ReportScore(Action<bool> callback)
		{
			m_poPlatform.ReportScore(value, leaderboardID, callback);
		}

		public string leaderboardID { get; set; }

		public long value { get; set; }

		public DateTime date
		{
			get
			{
				return m_oDate;
			}
		}

		public string formattedValue
		{
			get
			{
				return value.ToString(CultureInfo.InvariantCulture);
			}
		}

		public string userID
		{
			get
			{
				return m_szUserId;
			}
		}

		public int rank
		{
			get
			{
				return m_nRank;
			}
		}

		internal void vSetRank(int nRank)
		{
			m_nRank = nRank;
		}
	}
}
