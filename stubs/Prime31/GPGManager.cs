// Stand-in for Prime31's Play Game Services event hub (GPGManager): the static events PlayGameServices raises.
using System;
using System.Collections.Generic;

public class GPGManager
{
	/// <summary>
	/// None of the succeeded events is raised in this stub, so listeners only see failures;
	/// Prime31's plugin raises them from native callbacks.
	/// </summary>
	public static event Action<string> authenticationSucceededEvent;
	public static event Action<string> authenticationFailedEvent;
	public static event Action<string, Dictionary<string, object>> submitScoreSucceededEvent;
	public static event Action<string, string> submitScoreFailedEvent;
	public static event Action<List<GPGScore>> loadScoresSucceededEvent;
	public static event Action<string, string> loadScoresFailedEvent;
	public static event Action<string, bool> unlockAchievementSucceededEvent;
	public static event Action<string, string> unlockAchievementFailedEvent;

	internal static void vRaiseAuthenticationFailed(string szError)
	{
		if (authenticationFailedEvent != null)
		{
			authenticationFailedEvent(szError);
		}
	}

	internal static void vRaiseSubmitScoreFailed(string szBoard, string szError)
	{
		if (submitScoreFailedEvent != null)
		{
			submitScoreFailedEvent(szBoard, szError);
		}
	}

	internal static void vRaiseLoadScoresFailed(string szBoard, string szError)
	{
		if (loadScoresFailedEvent != null)
		{
			loadScoresFailedEvent(szBoard, szError);
		}
	}

	internal static void vRaiseUnlockAchievementFailed(string szAchievement, string szError)
	{
		if (unlockAchievementFailedEvent != null)
		{
			unlockAchievementFailedEvent(szAchievement, szError);
		}
	}
}
