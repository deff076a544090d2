using UnityEngine;
using UnityEngine.SocialPlatforms;

/// <summary>
/// This class is responsible for turning on the use of the PPrefsSocial adaptor in place 
/// on the GameCenter adaptor. Remove this call if you wish to use GameCenter socialization 
/// from source here.
/// </summary>
static public class SocialAdaptor
{	
	static public void Authenticate() 
	{
		// Returning early keeps an already signed-in Social.Active from being replaced.
		if( Social.localUser.authenticated == true )
			return;
		
		// To use the Unity Social API with a plain web based implementation create a new instance
		// of the PPrefsSocialPlatform (Singleton<PPrefsSocialPlatform>.Instance) and assign it to 
		// Social.Active:
		Social.Active = Singleton<UnityEngine.SocialPlatforms.PPrefs.PPrefsSocialPlatform>.Instance;
		
		// No callback is passed, so the result must be read later through IsAuthenticated.
		Social.localUser.Authenticate(null);
	}
	
	static public bool IsAuthenticated()
	{
		return( Social.localUser.authenticated );
	}
}
