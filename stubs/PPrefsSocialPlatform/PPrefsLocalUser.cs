// Stand-in for PPrefsSocialPlatform's local user: the one player of the PlayerPrefs platform (ILocalUser); the id
// comes from the PlayerPrefs key "PPrefsSocial.UserId" (default "LocalPlayer").
using System;

namespace UnityEngine.SocialPlatforms.PPrefs
{
	public class PPrefsLocalUser : ILocalUser
	{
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

		public bool authenticated
		{
			get
			{
				return m_bAuthenticated;
			}
		}

		public string id
		{
			get
			{
				return PlayerPrefs.GetString(c_szUserIdKey, "LocalPlayer");
			}
		}

		internal void vSignIn()
		{
			m_bAuthenticated = true;
		}
	}
}
