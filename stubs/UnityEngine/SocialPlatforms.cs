// Stand-in for Unity 4's UnityEngine.SocialPlatforms (the social interfaces, with Unity 4's members) and
// UnityEngine.SocialPlatforms.Impl (their plain-data implementations, which call through Social.Active).
using System;

namespace UnityEngine.SocialPlatforms
{
	public enum UserScope
	{
		Global,
		FriendsOnly,
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportScore(long score, string board, Action<bool> callback);
		void Authenticate(ILocalUser user, Action<bool> callback);
	}

	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
		bool authenticated { get; }
	}

	public interface IAchievement
	{
		string id { get; set; }
		double percentCompleted { get; set; }
		bool completed { get; }
	}

	public interface IScore
	{
		void ReportScore(Action<bool> callback);
		string leaderboardID { get; set; }
		long value { get; set; }
		DateTime date { get; }
		string formattedValue { get; }
		string userID { get; }
		int rank { get; }
	}

	public interface ILeaderboard
	{
		string id { get; set; }
		UserScope userScope { get; set; }
	}
}

namespace UnityEngine.SocialPlatforms.Impl
{
	public class LocalUser : ILocalUser
	{
		public void Authenticate(Action<bool> callback)
		{
			Social.Active.Authenticate(this, callback);
		}

		/// <summary>
		/// Always false in this stub, even after a sign-in succeeds; Unity's LocalUser keeps a flag
		/// that the platform sets when authentication succeeds.
		/// </summary>
		public bool authenticated { get { return false; } }
	}

	public class Leaderboard : ILeaderboard
	{
		private IScore[] m_Scores = new IScore[0];

		public void SetScores(IScore[] scores) { m_Scores = scores; }

		public string id { get; set; }
		public UserScope userScope { get; set; }
		public IScore[] scores { get { return m_Scores; } }
	}
}
