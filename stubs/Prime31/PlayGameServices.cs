// Stand-in for Prime31's Google Play Game Services plugin (PlayGameServices): a sign-in service that never signs in.
// Authentication and every request raise their failure event at once; the show* calls print a line.
using UnityEngine;

public class PlayGameServices
{
	private const string c_szNotSignedIn = "not signed in (no Google Play Game Services here)";

	public static void init(string clientId, bool requestAppStateScope, bool fetchMetadataAfterAuthentication, bool pauseUnityWhileShowingFullScreenViews)
	{
		Debug.Log("PlayGameServices: init");
	}

	public static void authenticate()
	{
		Debug.Log("PlayGameServices: authenticate");
		// This stub raises the failure inside the call, before authenticate returns, whereas
		// Prime31's plugin reports the sign-in result later through GPGManager.
		GPGManager.vRaiseAuthenticationFailed("Google Play Game Services unavailable");
	}

	public static void signOut()
	{
		Debug.Log("PlayGameServices: sign out");
	}

	public static void setToastSettings(GPGToastPlacement placement)
	{
		Debug.Log("PlayGameServices: toasts at " + placement);
	}

	/// <summary>
	/// This stub always returns a new, empty player whose playerId is null.
	/// </summary>
	public static GPGPlayerInfo getLocalPlayerInfo()
	{
		return new GPGPlayerInfo();
	}

	public static void unlockAchievement(string achievementId, bool showsCompletionNotification)
	{
		Debug.Log("PlayGameServices: unlock achievement " + achievementId);
		GPGManager.vRaiseUnlockAchievementFailed(achievementId, c_szNotSignedIn);
	}

	public static void showAchievements()
	{
		Debug.Log("PlayGameServices: show achievements");
	}

	public static void showLeaderboards()
	{
		Debug.Log("PlayGameServices: show leaderboards");
	}

	public static void submitScore(string leaderboardId, long score)
	{
		Debug.Log("PlayGameServices: submit score " + score + " to " + leaderboardId);
		GPGManager.vRaiseSubmitScoreFailed(leaderboardId, c_szNotSignedIn);
	}

	public static void loadScoresForLeaderboard(string leaderboardId, GPGLeaderboardTimeScope timeScope, bool isSocial, bool personalWindow)
	{
		Debug.Log("PlayGameServices: load scores of " + leaderboardId);
		GPGManager.vRaiseLoadScoresFailed(leaderboardId, c_szNotSignedIn);
	}
}
