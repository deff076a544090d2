// Stand-in for Unity 4's UnityEngine.Social: the static front of the active social platform. By default the platform
// is one without a service behind it, which answers every request with a failure or nothing (as in Unity's editor).
using System;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.Impl;

namespace UnityEngine
{
	public static class Social
	{
		private static ISocialPlatform s_poActive;

		public static ISocialPlatform Active
		{
			get
			{
				if (s_poActive == null)
				{
					s_poActive = new UnavailableSocialPlatform();
				}
				return s_poActive;
			}
			set
			{
				s_poActive = value;
			}
		}

		public static ILocalUser localUser { get { return Active.localUser; } }

		public static void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback)
		{
			Active.LoadUsers(userIDs, callback);
		}

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Active.ReportProgress(achievementID, progress, callback);
		}

		public static void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback)
		{
			Active.LoadAchievementDescriptions(callback);
		}

		public static void LoadAchievements(Action<IAchievement[]> callback)
		{
			Active.LoadAchievements(callback);
		}

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			Active.ReportScore(score, board, callback);
		}

		public static void LoadScores(string leaderboardID, Action<IScore[]> callback)
		{
			Active.LoadScores(leaderboardID, callback);
		}

		public static ILeaderboard CreateLeaderboard()
		{
			return Active.CreateLeaderboard();
		}

		public static IAchievement CreateAchievement()
		{
			return Active.CreateAchievement();
		}

		public static void ShowAchievementsUI()
		{
			Active.ShowAchievementsUI();
		}

		public static void ShowLeaderboardUI()
		{
			Active.ShowLeaderboardUI();
		}

		internal static void vReset()
		{
			s_poActive = null;
		}
	}

	// The default platform: no user signs in, nothing is reported, loads come back empty.
	internal class UnavailableSocialPlatform : ISocialPlatform
	{
		private LocalUser m_LocalUser = new LocalUser();

		public ILocalUser localUser { get { return m_LocalUser; } }

		public void LoadUsers(string[] aszUserIds, Action<IUserProfile[]> fnCallback)
		{
			if (fnCallback != null)
			{
				fnCallback(new IUserProfile[0]);
			}
		}

		public void ReportProgress(string szAchievementId, double dProgress, Action<bool> fnCallback)
		{
			vFail(fnCallback);
		}

		public void LoadAchievementDescriptions(Action<IAchievementDescription[]> fnCallback)
		{
			if (fnCallback != null)
			{
				fnCallback(new IAchievementDescription[0]);
			}
		}

		public void LoadAchievements(Action<IAchievement[]> fnCallback)
		{
			if (fnCallback != null)
			{
				fnCallback(new IAchievement[0]);
			}
		}

		public IAchievement CreateAchievement()
		{
			return new Achievement();
		}

		public void ReportScore(long nScore, string szBoard, Action<bool> fnCallback)
		{
			vFail(fnCallback);
		}

		public void LoadScores(string szLeaderboardId, Action<IScore[]> fnCallback)
		{
			if (fnCallback != null)
			{
				fnCallback(new IScore[0]);
			}
		}

		public ILeaderboard CreateLeaderboard()
		{
			return new Leaderboard();
		}

		public void ShowAchievementsUI()
		{
		}

		public void ShowLeaderboardUI()
		{
		}

		public void Authenticate(ILocalUser poUser, Action<bool> fnCallback)
		{
			vFail(fnCallback);
		}

		public void LoadFriends(ILocalUser poUser, Action<bool> fnCallback)
		{
			vFail(fnCallback);
		}

		public void LoadScores(ILeaderboard poBoard, Action<bool> fnCallback)
		{
			vFail(fnCallback);
		}

		public bool GetLoading(ILeaderboard poBoard)
		{
			return false;
		}

		private static void vFail(Action<bool> fnCallback)
		{
			if (fnCallback != null)
			{
				fnCallback(false);
			}
		}
	}
}
