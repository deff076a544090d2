// Stand-in for PPrefsSocialPlatform's local user: the one player of the PlayerPrefs platform (ILocalUser); name and id
// come from the PlayerPrefs keys "PPrefsSocial.UserName" (default "Player") and "PPrefsSocial.UserId" (default "LocalPlayer").
using System;

namespace UnityEngine.SocialPlatforms.PPrefs
{
	public class PPrefsLocalUser : ILocalUser
	{
		private const string c_szUserNameKey = "PPrefsSocial.UserName";
		private const string c_szUserIdKey = "PPrefsSocial.UserId";

		private PPrefsSocialPlatform m_poPlatform;
		private bool m_bAuthenticated = false;

		public PPrefsLocalUser(PPrefsSocialPlatform poPlatform)
		{
			m_poPlatform = poPlatform;
		}

		public void Authenticate(Action<bool> callback)
		{
			m_poPlatform.Authenticate(this, callback);
		}

		public void LoadFriends(Action<bool> callback)
		{
			m_poPlatform.LoadFriends(this, callback);
		}

		public IUserProfile[] friends
		{
			get
			{
				return new IUserProfile[0];
			}
		}

		public bool authenticated
		{
			get
			{
				return m_bAuthenticated;
			}
		}

		public bool underage
		{
			get
			{
				return false;
			}
		}

		public string userName
		{
			get
			{
				return PlayerPrefs.GetString(c_szUserNameKey, "Player");
			}
		}

		public string id
		{
			get
			{
				return PlayerPrefs.GetString(c_szUserIdKey, "LocalPlayer");
			}
		}

		public bool isFriend
		{
			get
			{
				return false;
			}
		}

		public UserState state
		{
			get
			{
				return UserState.Online;
			}
		}

		public Texture2D image
		{
			get
			{
				return null;
			}
		}

		internal void vSignIn()
		{
			m_bAuthenticated = true;
		}
	}
}
