// Stand-in for PPrefsSocialPlatform's achievement: progress on one achievement (IAchievement).
namespace UnityEngine.SocialPlatforms.PPrefs
{
	public class PPrefsAchievement : IAchievement
	{
		public PPrefsAchievement(string szId, double fPercent)
		{
			id = szId;
			percentCompleted = fPercent;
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
	}
}
