// Stand-in for Unity 4's UnityEngine.SocialPlatforms (the social interfaces, with Unity 4's members) and
// UnityEngine.SocialPlatforms.Impl (their plain-data implementations, which call through Social.Active).
using System;

namespace UnityEngine.SocialPlatforms
{
	public enum UserState
	{
		Online,
		Offline,
	}

	public enum UserScope
	{
		Global,
		FriendsOnly,
	}

	public enum TimeScope
	{
		AllTime,
	}

	public struct Range
	{
		public int from;
		public int count;

		public Range(int fromValue, int valueCount)
		{
			from = fromValue;
			count = valueCount;
		}
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback);
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback);
		void LoadAchievements(Action<IAchievement[]> callback);
		IAchievement CreateAchievement();
		void ReportScore(long score, string board, Action<bool> callback);
		void LoadScores(string leaderboardID, Action<IScore[]> callback);
		ILeaderboard CreateLeaderboard();
		void ShowAchievementsUI();
		void ShowLeaderboardUI();
		void Authenticate(ILocalUser user, Action<bool> callback);
		void LoadFriends(ILocalUser user, Action<bool> callback);
		void LoadScores(ILeaderboard board, Action<bool> callback);
		bool GetLoading(ILeaderboard board);
	}

	public interface IUserProfile
	{
		string userName { get; }
		string id { get; }
		bool isFriend { get; }
		UserState state { get; }
		Texture2D image { get; }
	}

	public interface ILocalUser : IUserProfile
	{
		void Authenticate(Action<bool> callback);
		void LoadFriends(Action<bool> callback);
		IUserProfile[] friends { get; }
		bool authenticated { get; }
		bool underage { get; }
	}

	public interface IAchievement
	{
		void ReportProgress(Action<bool> callback);
		string id { get; set; }
		double percentCompleted { get; set; }
		bool completed { get; }
		bool hidden { get; }
		DateTime lastReportedDate { get; }
	}

	public interface IAchievementDescription
	{
		string id { get; set; }
		string title { get; }
		Texture2D image { get; }
		string achievedDescription { get; }
		string unachievedDescription { get; }
		bool hidden { get; }
		int points { get; }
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
		void SetUserFilter(string[] userIDs);
		void LoadScores(Action<bool> callback);
		bool loading { get; }
		string id { get; set; }
		UserScope userScope { get; set; }
		Range range { get; set; }
		TimeScope timeScope { get; set; }
		IScore localUserScore { get; }
		uint maxRange { get; }
		IScore[] scores { get; }
		string title { get; }
	}
}

namespace UnityEngine.SocialPlatforms.Impl
{
	public class UserProfile : IUserProfile
	{
		protected string m_UserName;
		protected string m_ID;
		protected bool m_IsFriend;
		protected UserState m_State;
		protected Texture2D m_Image;

		public UserProfile()
		{
			m_UserName = "Uninitialized";
			m_ID = "0";
			m_IsFriend = false;
			m_State = UserState.Offline;
			m_Image = new Texture2D(32, 32);
		}

		public override string ToString()
		{
			return id + " - " + userName + " - " + isFriend + " - " + state;
		}

		public string userName { get { return m_UserName; } }
		public string id { get { return m_ID; } }
		public bool isFriend { get { return m_IsFriend; } }
		public UserState state { get { return m_State; } }
		public Texture2D image { get { return m_Image; } }
	}

	public class LocalUser : UserProfile, ILocalUser
	{
		private IUserProfile[] m_Friends = new UserProfile[0];

		public void Authenticate(Action<bool> callback)
		{
			Social.Active.Authenticate(this, callback);
		}

		public void LoadFriends(Action<bool> callback)
		{
			Social.Active.LoadFriends(this, callback);
		}

		public IUserProfile[] friends { get { return m_Friends; } }
		public bool authenticated { get { return false; } }
		public bool underage { get { return false; } }
	}

	public class Achievement : IAchievement
	{
		public Achievement()
		{
			id = "unknown";
			percentCompleted = 0.0;
		}

		public override string ToString()
		{
			return id + " - " + percentCompleted + " - " + completed + " - " + hidden + " - " + lastReportedDate;
		}

		public void ReportProgress(Action<bool> callback)
		{
			Social.Active.ReportProgress(id, percentCompleted, callback);
		}

		public string id { get; set; }
		public double percentCompleted { get; set; }
		public bool completed { get { return false; } }
		public bool hidden { get { return false; } }
		public DateTime lastReportedDate { get { return DateTime.MinValue; } }
	}

	public class Score : IScore
	{
		private DateTime m_Date;
		private string m_FormattedValue;
		private string m_UserID;
		private int m_Rank;

		public Score(string leaderboardID, long value)
		{
			this.leaderboardID = leaderboardID;
			this.value = value;
			m_UserID = "0";
			m_Date = DateTime.Now;
			m_FormattedValue = "";
			m_Rank = -1;
		}

		public override string ToString()
		{
			return "Rank: '" + m_Rank + "' Value: '" + value + "' Category: '" + leaderboardID + "' PlayerID: '" + m_UserID + "' Date: '" + m_Date;
		}

		public void ReportScore(Action<bool> callback)
		{
			Social.Active.ReportScore(value, leaderboardID, callback);
		}

		public string leaderboardID { get; set; }
		public long value { get; set; }
		public DateTime date { get { return m_Date; } }
		public string formattedValue { get { return m_FormattedValue; } }
		public string userID { get { return m_UserID; } }
		public int rank { get { return m_Rank; } }
	}

	public class Leaderboard : ILeaderboard
	{
		private bool m_Loading;
		private IScore m_LocalUserScore;
		private uint m_MaxRange;
		private IScore[] m_Scores;
		private string m_Title;
		private string[] m_UserIDs;

		public Leaderboard()
		{
			id = "Invalid";
			range = new Range(1, 10);
			userScope = UserScope.Global;
			timeScope = TimeScope.AllTime;
			m_Loading = false;
			m_LocalUserScore = new Score("Invalid", 0L);
			m_MaxRange = 0;
			m_Scores = new Score[0];
			m_Title = "Invalid";
			m_UserIDs = new string[0];
		}

		public void SetUserFilter(string[] userIDs) { m_UserIDs = userIDs; }

		public override string ToString()
		{
			return "ID: '" + id + "' Title: '" + m_Title + "' Loading: '" + m_Loading + "' Range: [" + range.from + "," + range.count + "] MaxRange: '" + m_MaxRange + "' Scores: '" + m_Scores.Length + "' UserScope: '" + userScope + "' TimeScope: '" + timeScope + "' UserFilter: '" + m_UserIDs.Length;
		}

		public void LoadScores(Action<bool> callback)
		{
			Social.Active.LoadScores(this, callback);
		}

		public bool loading { get { return Social.Active.GetLoading(this); } }

		public void SetScores(IScore[] scores) { m_Scores = scores; }

		public string id { get; set; }
		public UserScope userScope { get; set; }
		public Range range { get; set; }
		public TimeScope timeScope { get; set; }
		public IScore localUserScore { get { return m_LocalUserScore; } }
		public uint maxRange { get { return m_MaxRange; } }
		public IScore[] scores { get { return m_Scores; } }
		public string title { get { return m_Title; } }
	}
}
