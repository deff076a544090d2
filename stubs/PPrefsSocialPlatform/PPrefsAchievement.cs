// Stand-in for PPrefsSocialPlatform's achievement: progress on one achievement (IAchievement).
using System;

namespace UnityEngine.SocialPlatforms.PPrefs
{
	public class PPrefsAchievement : IAchievement
	{
		private PPrefsSocialPlatform m_poPlatform;
		private DateTime m_oLastReportedDate;

		public PPrefsAchievement(PPrefsSocialPlatform poPlatform, string szId, double fPercent, DateTime oLastReportedDate)
		{
			m_poPlatform = poPlatform;
			id = szId;
			percentCompleted = fPercent;
			m_oLastReportedDate = oLastReportedDate;
		}

		public void ReportProgress(Action<bool> callback)
		{
			m_poPlatform.ReportProgress(id, percentCompleted, callback);
		}

		public string id { get; set; }

		public double percentCompleted { get; set; }

		public bool completed
		{
			get
			{
				return percentCompleted >= 100.0;
			}
		}

		public bool hidden
		{
			get
			{
				return false;
			}
		}

		public DateTime lastReportedDate
		{
			get
			{
				return m_oLastReportedDate;
			}
		}

		internal void vSetLastReportedDate(DateTime oDate)
		{
			m_oLastReportedDate = oDate;
		}
	}
}
