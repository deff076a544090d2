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

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			Active.ReportScore(score, board, callback);
		}

		internal static void vReset()
		{
			s_poActive = null;
		}
	}

	// The default platform: no user signs in, nothing is reported.
	internal class UnavailableSocialPlatform : ISocialPlatform
	{
		private LocalUser m_LocalUser = new LocalUser();

		public ILocalUser localUser { get { return m_LocalUser; } }

		public void ReportScore(long nScore, string szBoard, Action<bool> fnCallback)
		{
			vFail(fnCallback);
		}

		public void Authenticate(ILocalUser poUser, Action<bool> fnCallback)
		{
			vFail(fnCallback);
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
