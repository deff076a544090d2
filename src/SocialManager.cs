/*
 * Tracks achievement progress and leaderboard scores. On Android each report goes to Google Play
 * Game Services; on other platforms it goes to a PlayerPrefs-backed social platform. Awake
 * registers the single instance and starts a coroutine that waits for saved data and the front
 * end, then calls Authenticate. Authenticate sets ePlatform and, once login succeeds, merges the
 * platform's achievement records with local progress. Progress calls resolve an
 * AchievementDefinition, add the ratio times 100 to its progress (capped at
 * c_fAchievementMaxValue), and push unlocks or progress to the active platform. Leaderboard loads
 * clear m_LoadedScores and m_ScoresLoaded, and the platform callback refills the dictionary and
 * raises the flag for callers to poll.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.PPrefs;
using System.Collections.Generic;
using System.Collections;
using System;

public class SocialManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake. Static members that read instance.m_AchievementDefinitions without a
    /// check, such as vInitPersistentData and vSyncAchievements, need that Awake to have run.
    /// </summary>
    private static SocialManager instance = null;

    /// <summary>
    /// Authenticate only assigns GooglePlay or Local; GameCircle is matched only in
    /// LoadOfflineLeaderboard's switch.
    /// </summary>
    public enum ESocialPlatform
    {
        GooglePlay,
        GameCircle,
        Local,
        Max,
        Nil = -1
    }

    /// <summary>
    /// Achievement records delivered by the PlayerPrefs platform in vSyncAchievements.
    /// poGetExternalAchievement searches them by id, and while this is null every lookup returns
    /// null.
    /// </summary>
    private static IAchievement[] m_ExternalAchievements = null;
    private static ILeaderboard leaderboard;

    /// <summary>
    /// Cleared at the start of each LoadLeaderboard and set again by whichever success or failure
    /// handler ends the load, so it marks that a load finished, not that it found scores.
    /// </summary>
    private static bool m_ScoresLoaded = false;
    private static bool m_FriendsLoaded = true;
    /// <summary>
    /// Becomes true in the non-Android branch of Authenticate or in a platform init success
    /// handler. While false, achievement progress stays local and Authenticate may be called again.
    /// </summary>
    private static bool m_Authenticated = false;
    private static string m_strUsername = string.Empty;
    /// <summary>
    /// Scores from the latest load; the key format depends on the path that filled it (see
    /// GetLeaderboardInfo). Load handlers assign a new dictionary instead of clearing this one, so
    /// a reference taken earlier keeps the old entries.
    /// </summary>
    public static Dictionary<string, ScoreInfo> m_LoadedScores = new Dictionary<string, ScoreInfo>();


    /// <summary>
    /// Rewrites a leaderboard's scores in descending value order with ranks 1..n. Each entry must
    /// be a ScoreInfo, because the cast throws InvalidCastException for any other IScore. The
    /// sorted array is copied into an IScore[] because SetScores takes that type.
    /// </summary>
    public static void SortScores(ref UnityEngine.SocialPlatforms.Impl.Leaderboard board)
    {
        ScoreInfo[] scores = new ScoreInfo[board.scores.Length];

        for (int i = 0; i < board.scores.Length; i++)
        {
            scores[i] = (ScoreInfo)board.scores[i];
        }

        SortScores(ref scores);
        IScore[] iScore = new IScore[scores.Length];
        for (int i = 0; i < scores.Length; i++)
        {
            iScore[i] = scores[i];
        }
        board.SetScores(iScore);
    }
    /// <summary>
    /// Copies the list into an array, then sorts and ranks that array. The ScoreInfo objects are
    /// shared, so their rank fields change, while the list itself is not reordered.
    /// </summary>
    public static void SortScores(ref List<ScoreInfo> scores)
    {

        ScoreInfo[] sortedScores = new ScoreInfo[scores.Count];
        for (int i = 0; i < scores.Count; i++)
        {
            sortedScores[i] = scores[i];
        }
        SortScores(ref sortedScores);
        IScore[] iScore = new IScore[sortedScores.Length];
        for (int i = 0; i < sortedScores.Length; i++)
        {
            iScore[i] = sortedScores[i];
        }
    }

    /// <summary>
    /// Exchange sort: for each slot i, any later entry with a higher value is swapped into i, so
    /// slot i ends with the largest remaining value. Example with values [3,7,5]: i=0 swaps 7 in,
    /// giving [7,3,5]; i=1 swaps 5 in, giving [7,5,3]; ranks become 1,2,3. Equal values are not
    /// swapped, and an empty array returns unchanged.
    /// </summary>
    public static void SortScores(ref ScoreInfo[] scores)
    {
        int min;
        for (int i = 0; i < scores.Length; i++)
        {
            min = i;
            for (int j = i; j < scores.Length; j++)
            {
                if (scores[min].value < scores[j].value)
                {
                    ScoreInfo temp = scores[min];
                    scores[min] = scores[j];
                    scores[j] = temp;
                }
            }
        }
        // Ranks follow array position after sorting, so tied values get distinct consecutive
        // ranks.
        for (int i = 0; i < scores.Length; i++)
        {
            scores[i].rank = i + 1;
        }
    }

    /// <summary>
    /// Returns null until an Awake has run.
    /// </summary>
    public static SocialManager poGetInstance()
    {
        return instance;
    }

    #region Public
    /// <summary>
    /// Zeroes the saved progress slot of each achievement. It first allocates the array, sized to
    /// m_AchievementDefinitions, when PersistentData has none yet. Needs instance to be set.
    /// </summary>
    public static void vInitPersistentData()
    {
        int nAchievementCount = instance.m_AchievementDefinitions.Length;

        if (PersistentData.m_AchievementProgress == null)
        {
            // Achievement Progress
            PersistentData.m_AchievementProgress = new double[nAchievementCount];
        }

        for (int i = 0; i < nAchievementCount; ++i)
        {
            PersistentData.m_AchievementProgress[i] = 0.0;
        }

    }
    #endregion

    #region Getters/Setters
    /// <summary>
    /// Auto-property with no initializer, so before Authenticate runs it holds the enum's zero
    /// value, GooglePlay, and every platform switch takes the Google Play branch.
    /// </summary>
    public static ESocialPlatform ePlatform
    {
        get;
        private set;
    }

    public static bool authenticationComplete
    {
        get
        {
            return m_Authenticated;
        }
    }

    public static bool friendsLoaded
    {
        get
        {
            return m_FriendsLoaded;
        }
    }

    public static string username
    {
        get
        {
            return m_strUsername;
        }
    }
    #endregion

    #region Mono
    /// <summary>
    /// A second SocialManager removes only its own component and returns, leaving the first
    /// instance in charge.
    /// </summary>
    void Awake()
    {
        if (instance)
        {
            Destroy(this);

            return;
        }

        instance = this;

        PlayGameServices.init(null, false, true, true);

        // Assign Definition Reference Indices
        for (int nAchievementIndex = m_AchievementDefinitions.Length - 1; nAchievementIndex >= 0; --nAchievementIndex)
        {
            // Each definition's persistent index is its position in m_AchievementDefinitions, the
            // same array whose length vInitPersistentData uses to size the progress array.
            m_AchievementDefinitions[nAchievementIndex].vSetPersistentIndex(nAchievementIndex);
        }

        // Loading continues over later frames, so Awake does not wait for saved data or
        // authentication.
        StartCoroutine(vLoadThread());
    }

    /// <summary>
    /// Subscribes the static Google Play handlers. OnDisable removes the same set, so enabling and
    /// disabling repeatedly does not stack duplicate subscriptions.
    /// </summary>
    void OnEnable()
    {
        // Google Play Authentication
        GPGManager.authenticationSucceededEvent += vGooglePlayInitializeSuccess;
        GPGManager.authenticationFailedEvent += vGooglePlayInitializeFailure;

        // Google Play Score
        GPGManager.submitScoreSucceededEvent += vGooglePlayScoreReportSuccess;
        GPGManager.submitScoreFailedEvent += vGooglePlayScoreReportFailure;

        GPGManager.loadScoresSucceededEvent += vGooglePlayLeaderboardLoadSuccess;
        GPGManager.loadScoresFailedEvent += vGooglePlayLeaderboardLoadFailure;

        // Google Play Achievements
        GPGManager.unlockAchievementSucceededEvent += vGooglePlayAchievementUpdateSuccess;
        GPGManager.unlockAchievementFailedEvent += vGooglePlayAchievementUpdateFailure;

    }

    void OnDisable()
    {
        // Google Play Authentication
        GPGManager.authenticationSucceededEvent -= vGooglePlayInitializeSuccess;
        GPGManager.authenticationFailedEvent -= vGooglePlayInitializeFailure;

        // Google Play Score
        GPGManager.submitScoreSucceededEvent -= vGooglePlayScoreReportSuccess;
        GPGManager.submitScoreFailedEvent -= vGooglePlayScoreReportFailure;

        GPGManager.loadScoresSucceededEvent -= vGooglePlayLeaderboardLoadSuccess;
        GPGManager.loadScoresFailedEvent -= vGooglePlayLeaderboardLoadFailure;

        // Google Play Achievements
        GPGManager.unlockAchievementSucceededEvent -= vGooglePlayAchievementUpdateSuccess;
        GPGManager.unlockAchievementFailedEvent -= vGooglePlayAchievementUpdateFailure;

    }

    /// <summary>
    /// Coroutine that yields once per frame while waiting. It first waits for PersistentData, then
    /// passes each definition's own progress back through vSetProgress. It then waits for the intro
    /// cinema flag and the Frontend scene before calling Authenticate and waiting until
    /// m_Authenticated turns true. On Android that happens only when vGooglePlayInitializeSuccess
    /// runs, so after a failed login the coroutine keeps waiting.
    /// </summary>
    IEnumerator vLoadThread()
    {
        while (!PersistentData.isLoaded)
        {
            yield return true;
        }

        // Get Achievement Progress
        for (int i = m_AchievementDefinitions.Length - 1; i >= 0; --i)
        {
            // Re-applies each definition's current progress through vSetProgress once the saved
            // data has loaded.
            m_AchievementDefinitions[i].vSetProgress(m_AchievementDefinitions[i].fGetProgress());
        }
        while (!BatsInit.m_bIntroCinemaDone || !SceneManager.isSceneLoaded("Frontend")) //Cinema hasn't played
        {
            yield return true;
        }

        Authenticate();
        while (!m_Authenticated)
        {
            yield return 0;
        }
    }
    #endregion

    #region GPGS Authentication

    /// <summary>
    /// Authenticates the local user according to the platform
    /// </summary>
    public static void Authenticate()
    {
        // Repeat calls after a successful login return at once.
        if (m_Authenticated)
            return;

        // On Android this only starts the login; m_Authenticated and the achievement sync wait for
        // authenticationSucceededEvent to reach vGooglePlayInitializeSuccess. Other platforms use
        // the local PlayerPrefs platform and are authenticated immediately.
        if (Application.platform == RuntimePlatform.Android)
        {
            ePlatform = ESocialPlatform.GooglePlay;
            PlayGameServices.authenticate();
        }
        else
        { 
            ePlatform = ESocialPlatform.Local;

            m_Authenticated = true;

            vSyncAchievements();
        }
    }
    #endregion

    #region GPGS Achievements

    /// <summary>
    /// Syncs achievements with the social platform
    /// </summary>
    private static void vSyncAchievements()
    {
        // The platform's records, merged with the local progress below.
        Singleton<PPrefsSocialPlatform>.Instance.LoadAchievements((t_aAchievements) => { m_ExternalAchievements = t_aAchievements; });

        // Reads whatever the LoadAchievements callback has stored by the time the call returns.
        // With no records, the merge and push steps are skipped.
        if (m_ExternalAchievements == null)
            return;

        // Make Sure local data is up to date
        for (int nAchievementIndex = 0; nAchievementIndex < m_ExternalAchievements.Length; ++nAchievementIndex)
        {
            IAchievement oIAchievement = m_ExternalAchievements[nAchievementIndex];
            AchievementDefinition poAchievementDefinition = poGetAchievementDefinition(oIAchievement.id);

            if (poAchievementDefinition == null)
            {
				// An id with no local definition ends the whole sync here, so later records are
				// neither merged nor pushed.
				Debug.LogError ("SocialManager::GameCenterHandleAchievementsLoaded: '" + oIAchievement.id + "' achievement unknown locally");
				FlurryAgent.Instance.onError ("Err", "SocialManager::GameCenterHandleAchievementsLoaded: '" + oIAchievement.id + "' achievement unknown locally", "SocialManager");
                return;
            }

            // Update local progress, if the external achievement has more progress
            if (poAchievementDefinition.fGetProgress() < oIAchievement.percentCompleted)
            {
                // The merge keeps the higher of the two values. For example, local 40 and platform
                // 60 leave the definition at 60, while local 70 and platform 60 leave it at 70.
                poAchievementDefinition.vSetProgress(oIAchievement.percentCompleted);
            }
        }

        // Copy the external achievement data
        IAchievement[] oAchievementsToReport = new IAchievement[m_ExternalAchievements.Length];

        for (int nAchievementIndex = 0; nAchievementIndex < m_ExternalAchievements.Length; ++nAchievementIndex)
        {
            oAchievementsToReport[nAchievementIndex] = Singleton<PPrefsSocialPlatform>.Instance.CreateAchievement();
            oAchievementsToReport[nAchievementIndex].id = m_ExternalAchievements[nAchievementIndex].id;
            oAchievementsToReport[nAchievementIndex].percentCompleted = m_ExternalAchievements[nAchievementIndex].percentCompleted;
        }

        // Pushes any local progress the platform lacks: a definition with progress above zero and
        // no record, or with more progress than its record.
        for (int nAchievementIndex = 0; nAchievementIndex < instance.m_AchievementDefinitions.Length; ++nAchievementIndex)
        {
            AchievementDefinition poAchievementDefinition = instance.m_AchievementDefinitions[nAchievementIndex];
            IAchievement poIAchievement = poGetExternalAchievement(poAchievementDefinition.m_GameCircleID);
            double fProgress = poAchievementDefinition.fGetProgress();

            if ((poIAchievement == null && fProgress > 0.0) ||
                (poIAchievement != null && fProgress > poIAchievement.percentCompleted))
            {
                // Google Play receives only full unlocks, so partial progress such as 50 against a
                // record of 30 sends nothing. Other platforms get the raw progress value through
                // ReportProgress.
                switch (ePlatform)
                {
                    case ESocialPlatform.GooglePlay:
                        if (fProgress >= AchievementDefinition.c_fAchievementMaxValue)
                        {
                            PlayGameServices.unlockAchievement(poAchievementDefinition.m_GooglePlayID, true);
                        }
                        break;

                    default:
                        Singleton<PPrefsSocialPlatform>.Instance.ReportProgress(poAchievementDefinition.m_GameCircleID, fProgress, null);
                        break;
                }
            }

        }
    }
    #endregion

    #region Public
    /// <summary>
    /// Completes the achievement.
    /// </summary>
    public static void vEarnAchievement(AchievementDefinition poAchievementDefinition)
    {
        // A ratio of 1.0 adds 100 progress points, which the clamp in
        // vAddAchievementProgressPercent caps at c_fAchievementMaxValue.
        vAddAchievementProgressPercent(poAchievementDefinition, 1.0);
    }

    /// <summary>
    /// Completes the achievement.
    /// </summary>
    public static void vEarnAchievement(ref AchievementDefinition poAchievementDefinition, EAchievement eAchievement)
    {
        // The ref lets a caller pass a null cached field and keep the definition found by enum for
        // later calls.
        vGetAchievementDefinition(ref poAchievementDefinition, eAchievement);
        vEarnAchievement(poAchievementDefinition);
    }

    /// <summary>
    /// Increment achievement progress by a ratio toward the Goal.
    /// To reach 100%, reach the Goal.
    /// </summary>
    public static void vAddAchievementProgressTowardGoal(AchievementDefinition poAchievementDefinition, double fProgress)
    {
        // Zero or negative progress does nothing, and a goal of zero or less is rejected before it
        // can be used as a divisor.
        if (poAchievementDefinition == null || fProgress <= 0.0 || poAchievementDefinition.m_Goal <= 0.0)
        {
            return;
        }

        // Converts progress to a ratio of the goal. For example, goal 50 and progress 10 give 0.2,
        // which the callee turns into 20 progress points.
        vAddAchievementProgressPercent(poAchievementDefinition, fProgress / poAchievementDefinition.m_Goal);
    }

    /// <summary>
    /// Increment achievement progress by a ratio toward the Goal.
    /// To reach 100%, reach the Goal.
    /// </summary>
    public static void vAddAchievementProgressTowardGoal(ref AchievementDefinition poAchievementDefinition, EAchievement eAchievement, double fProgress)
    {
        vGetAchievementDefinition(ref poAchievementDefinition, eAchievement);
        vAddAchievementProgressTowardGoal(poAchievementDefinition, fProgress);
    }

    /// <summary>
    /// Adds progress to an achievement. Assumes fPercent is in ratio space (0.0 - 1.0)
    /// </summary>
    public static void vAddAchievementProgressPercent(AchievementDefinition poAchievementDefinition, double fPercent)
    {
        // A null definition, such as the result of a failed enum lookup, is logged and ignored.
        if (poAchievementDefinition == null)
        {
			Debug.LogError("SocialManager::vAddAchievementProgress: definition null");
			FlurryAgent.Instance.onError ("Err", "SocialManager::vAddAchievementProgress: definition null", "SocialManager");
            return;
        }

        // Once authenticated, a platform record already marked completed stops the call, so no
        // progress is added locally either.
        if (m_Authenticated)
        {
            IAchievement oAchievement = poGetExternalAchievement(poAchievementDefinition.m_GameCircleID);

            if (oAchievement != null && oAchievement.completed)
            {
                Debug.LogWarning("No External Achievement for \"" + poAchievementDefinition.m_AchievementEnum.ToString() + "\" was found!");
                return;
            }
        }

        double fOldProgress = poAchievementDefinition.fGetProgress();

        // fPercent is scaled by 100, so 0.25 adds 25 points. No lower bound is applied, so a
        // negative ratio lowers progress.
        poAchievementDefinition.vSetProgress(fOldProgress + (fPercent * 100.0));

        // Clamp Progress to 100
        if (poAchievementDefinition.fGetProgress() > AchievementDefinition.c_fAchievementMaxValue)
        {
            // For example, old progress 90 plus a 0.2 ratio gives 110; anything above
            // c_fAchievementMaxValue is cut back to it here.
            poAchievementDefinition.vSetProgress(AchievementDefinition.c_fAchievementMaxValue);
        }

        double fNewProgress = poAchievementDefinition.fGetProgress();

        // The analytics event fires only on the call that crosses the maximum; later calls start
        // at the maximum and fail the first test.
        if (fOldProgress < AchievementDefinition.c_fAchievementMaxValue && fNewProgress >= AchievementDefinition.c_fAchievementMaxValue)
        {

            FlurryAgent.Instance.logEvent("AchievementUnlocked.2", new Dictionary<string, string>() { { "Achievement", poAchievementDefinition.m_AchievementEnum.ToString() } });
        }


        // Update Global Achievement Status
        if (m_Authenticated)
        {
            // Before authentication nothing is sent; vSyncAchievements later pushes any progress
            // that is ahead of the platform records. Google Play gets an unlock only at the
            // maximum, while other platforms get the new value.
            switch (ePlatform)
            {
                case ESocialPlatform.GooglePlay:
                    if (fNewProgress >= AchievementDefinition.c_fAchievementMaxValue)
                    {
                        PlayGameServices.unlockAchievement(poAchievementDefinition.m_GooglePlayID, true);
                    }
                    break;

                default:
                    Singleton<PPrefsSocialPlatform>.Instance.ReportProgress(poAchievementDefinition.m_GameCircleID, fNewProgress, null);
                    break;
            }
        }
    }

    /// <summary>
    /// Adds progress to an achievement. Assumes fPercent is in ratio space (0.0 - 1.0)
    /// </summary>
    public static void vAddAchievementProgressPercent(ref AchievementDefinition poAchievementDefinition, EAchievement eAchievement, double fPercent)
    {
        vGetAchievementDefinition(ref poAchievementDefinition, eAchievement);
        vAddAchievementProgressPercent(poAchievementDefinition, fPercent);
    }

    /// <summary>
    /// Returns 0.0 when no definition can be resolved for the enum.
    /// </summary>
    public static double fGetAchievementGoal(ref AchievementDefinition poAchievementDefinition, EAchievement eAchievement)
    {
        vGetAchievementDefinition(ref poAchievementDefinition, eAchievement);

        return poAchievementDefinition != null ? poAchievementDefinition.m_Goal : 0.0;
    }

    /// <summary>
    /// Shows the achievements based on the platform
    /// </summary>
    public static void ShowAchievements()
    {
        // On Android, Authenticate only starts the login, so the Google Play UI may be requested
        // before m_Authenticated is true.
        if (!m_Authenticated)
        {
            Authenticate();
        }

        switch (ePlatform)
        {
            case ESocialPlatform.GooglePlay:
                PlayGameServices.showAchievements();
                break;
           
            default:
                Singleton<PPrefsSocialPlatform>.Instance.ShowAchievementsUI();
                break;
        }
    }

    /// <summary>
    /// Gets the achievement definition with the given enum
    /// </summary>
    public static AchievementDefinition poGetAchievementDefinition(EAchievement eAchievement)
    {
        // Before any Awake there is no definition list to search, so this logs "not ready" and
        // returns null.
        if (!instance)
        {
			Debug.LogError("AchievementDefinition::poGetAchievementDefinition('" + eAchievement.ToString() + "'): not ready");
			FlurryAgent.Instance.onError ("Err", "AchievementDefinition::poGetAchievementDefinition('" + eAchievement.ToString() + "'): not ready", "SocialManager");
            return null;
        }

        // Linear search; the first definition whose enum matches wins.
        foreach (AchievementDefinition poAchievementDefinition in instance.m_AchievementDefinitions)
        {
            if (poAchievementDefinition.m_AchievementEnum == eAchievement)
            {
                return poAchievementDefinition;
            }
        }

		Debug.LogError("AchievementDefinition::poGetAchievementDefinition('" + eAchievement.ToString() + "'): unknown");
		FlurryAgent.Instance.onError ("Err", "AchievementDefinition::poGetAchievementDefinition('" + eAchievement.ToString() + "'): unknown", "SocialManager");
        return null;
    }

    /// <summary>
    /// Gets the achievement definition with the given Game Center ID
    /// </summary>
    private static AchievementDefinition poGetAchievementDefinition(string szGameCenterID)
    {
        if (!instance)
        {
			Debug.LogError("AchievementDefinition::poGetAchievementDefinition('" + szGameCenterID + "'): not ready");
			FlurryAgent.Instance.onError ("Err", "AchievementDefinition::poGetAchievementDefinition('" + szGameCenterID + "'): not ready", "SocialManager");
            return null;
        }

        // Matches on m_GameCircleID, the same field used to find platform records in
        // vSyncAchievements and vAddAchievementProgressPercent.
        foreach (AchievementDefinition poAchievementDefinition in instance.m_AchievementDefinitions)
        {
            if (poAchievementDefinition.m_GameCircleID == szGameCenterID)
            {
                return poAchievementDefinition;
            }
        }

		Debug.LogError("AchievementDefinition::poGetAchievementDefinition('" + szGameCenterID + "'): unknown");
		FlurryAgent.Instance.onError ("Err", "AchievementDefinition::poGetAchievementDefinition('" + szGameCenterID + "'): unknown", "SocialManager");
        return null;
    }

    /// <summary>
    /// Gets the external achievement with the given ID
    /// </summary>
    private static IAchievement poGetExternalAchievement(string p_strAchievementID)
    {
        if (m_ExternalAchievements == null)
            return null;

        // Returns the first record whose id matches; no match returns null.
        foreach (IAchievement oAchievement in m_ExternalAchievements)
        {
            if (oAchievement.id == p_strAchievementID)
            {
                return oAchievement;
            }
        }

		return null;
    }

    /// <summary>
    /// Resolves the achievement definition for the given enum
    /// </summary>
    public static void vGetAchievementDefinition(ref AchievementDefinition poAchievementDefinition, EAchievement eAchievement)
    {
        // A null input is looked up by enum and written back through the ref. An unknown enum
        // leaves it null for the caller to handle.
        if (poAchievementDefinition == null)
        {
            poAchievementDefinition = poGetAchievementDefinition(eAchievement);

            if (poAchievementDefinition == null)
            {
                return;
            }
        }
        else if (poAchievementDefinition.m_AchievementEnum != eAchievement)
        {
			// A supplied definition with a different enum is only logged; it stays in place, and
			// the caller goes on with that definition.
			Debug.LogError("SocialManager::vGetAchievementDefinition: enum mismatch (" + poAchievementDefinition.m_AchievementEnum.ToString() + " != " + eAchievement.ToString() + ")");
			FlurryAgent.Instance.onError ("Err", "SocialManager::vGetAchievementDefinition: enum mismatch (" + poAchievementDefinition.m_AchievementEnum.ToString() + " != " + eAchievement.ToString() + ")", "SocialManager");
        }
    }
    #endregion

    #region GPGS Leaderboards
    /// <summary>
    /// Reports a score according to the platform
    /// </summary>
    public static void ReportScore(string leaderboardId, long score)
    {
        // On Google Play the outcome arrives later through the submitScore events, handled by
        // vGooglePlayScoreReportSuccess and vGooglePlayScoreReportFailure. The PlayerPrefs
        // callback takes no action on either result.
        switch (ePlatform)
        {
            case ESocialPlatform.GooglePlay:
                PlayGameServices.submitScore(leaderboardId, score);
                break;           

            default:
                {
                    Action<bool> callback = ((t_fSuccess) => {
                        if (t_fSuccess)
                        {}});
                    Singleton<PPrefsSocialPlatform>.Instance.ReportScore(score, leaderboardId, callback);
                }
                break;
        }
    }

    /// <summary>
    /// Shows the leaderboard according to the platform
    /// </summary>
    public static void ShowLeaderboard()
    {
        // Same login step as ShowAchievements before choosing which leaderboard UI to open.
        if (!m_Authenticated)
        {
            Authenticate();
        }

        switch (ePlatform)
        {
            case ESocialPlatform.GooglePlay:
                PlayGameServices.showLeaderboards();
                break;
         
            default:
                Singleton<PPrefsSocialPlatform>.Instance.ShowLeaderboardUI();
                break;
        }
    }

    /// <summary>
    /// Loads a leaderboard according to the platform
    /// </summary>
    public static void LoadLeaderboard(string leaderboardId)
    {
        // Resetting before the request lets callers poll LeaderboardLoaded. On Google Play the
        // results arrive through vGooglePlayLeaderboardLoadSuccess or its failure handler, either
        // of which sets the flag again.
        m_ScoresLoaded = false;
        m_LoadedScores.Clear();

        switch (ePlatform)
        {
                case ESocialPlatform.GooglePlay:
                PlayGameServices.loadScoresForLeaderboard(leaderboardId, GPGLeaderboardTimeScope.AllTime, false, false);
                break;

            default:
                Action< IScore[]> callback = ((t_aScores) => {
                    m_LoadedScores = new Dictionary<string, ScoreInfo>();
                    if (t_aScores != null)
                    {
                        // Only the first five scores are kept. Keys are the raw userID, while the
                        // stored userID gains a " (month/day)" suffix. A second score for the same
                        // user replaces the first only if it is higher; for example, 100 then 150
                        // keeps 150.
                        for (int i = 0; i < t_aScores.Length && i < 5; i++)
                        {
                            ScoreInfo score = new ScoreInfo();
                            score.leaderboardID = leaderboardId;
                            score.value = t_aScores[i].value;
                            score.formattedValue = t_aScores[i].formattedValue;
                            score.userID = t_aScores[i].userID + " (" + t_aScores[i].date.Month + "/" + t_aScores[i].date.Day + ")";
                            score.rank = t_aScores[i].rank;
                            score.date = t_aScores[i].date;

                            if (m_LoadedScores.ContainsKey(t_aScores[i].userID))
                            {
                                if (m_LoadedScores[t_aScores[i].userID].value < score.value)
                                {
                                    m_LoadedScores[t_aScores[i].userID] = score;
                                }
                            }
                            else
                            {
                                m_LoadedScores.Add(t_aScores[i].userID, score);
                            }
                        }
                    }
                    // Set even when no scores came back, leaving the dictionary empty.
                    m_ScoresLoaded = true;
                });
                Singleton<PPrefsSocialPlatform>.Instance.LoadScores(leaderboardId, callback);
                break;
        }
    }

    /// <summary>
    /// Loads a leaderboard according to the platform
    /// </summary>
    public static void LoadLeaderboard(ILeaderboard oLeaderboard)
    {
        m_ScoresLoaded = false;
        m_LoadedScores.Clear();

        switch (ePlatform)
        {
            case ESocialPlatform.GooglePlay:
                {
                    string szLeaderboardId = oLeaderboard.id;
                    // The third argument is true only when the leaderboard's userScope is
                    // FriendsOnly.
                    PlayGameServices.loadScoresForLeaderboard(szLeaderboardId, GPGLeaderboardTimeScope.AllTime, (oLeaderboard.userScope == UserScope.FriendsOnly)? true : false , false);
                }
                break;          
            default:
                Action<IScore[]> callback = ((t_aScores) => {
                    m_LoadedScores = new Dictionary<string, ScoreInfo>();
                    if (t_aScores != null)
                    {
                        // Keeps every score, unlike the string overload, which stops at five.
                        for (int i = 0; i < t_aScores.Length; i++)
                        {
                            ScoreInfo score = new ScoreInfo();
                            score.leaderboardID = oLeaderboard.id;
                            score.value = t_aScores[i].value;
                            score.formattedValue = t_aScores[i].formattedValue;
                            score.userID = t_aScores[i].userID + " (" + t_aScores[i].date.Month + "/" + t_aScores[i].date.Day + ")";
                            score.rank = t_aScores[i].rank;
                            score.date = t_aScores[i].date;
                            // The key joins the suffixed userID with a day/month tag. For example,
                            // user "p1" with month 3 and day 7 gives userID "p1 (3/7)" and key "p1
                            // (3/7)(7/3)". Scores from different days stay separate, and for one
                            // user and day only the highest value is kept.
                            string szKey = score.userID + "(" + score.date.Day + "/" + score.date.Month + ")";
                            if (m_LoadedScores.ContainsKey(szKey))
                            {
                                if (score.value > m_LoadedScores[szKey].value)
                                {
                                    m_LoadedScores[szKey] = score;
                                }
                            }
                            else
                            {
                                m_LoadedScores.Add(szKey, score);
                            }
                        }
                    }
                    m_ScoresLoaded = true;
                });
                Singleton<PPrefsSocialPlatform>.Instance.LoadScores(oLeaderboard.id, callback);
                break;
        }
    }

	/// <summary>
	/// Loads the offline leaderboard with the authentication service. Displays local scores based on platform
	/// </summary>
	public static void LoadOfflineLeaderboard(Action< IScore[]> scoreCallback)
	{
		// Login goes through SocialAdaptor here rather than Authenticate, and the load does not
		// wait for it to finish.
		if (!SocialAdaptor.IsAuthenticated())
		{
			SocialAdaptor.Authenticate();
		}

        string szLBId = string.Empty;
        // Only GameCircle uses m_LeaderboardBest; every other platform value falls back to the
        // Google leaderboard id.
        switch (ePlatform)
        {
            case ESocialPlatform.GameCircle:
                szLBId = StatManager.poGetStat(EStat.Score).m_LeaderboardBest;
                break;

            case ESocialPlatform.GooglePlay:
                szLBId = StatManager.poGetStat(EStat.Score).m_LeaderboardBestGoogle;
                break;
            default:
                szLBId = StatManager.poGetStat(EStat.Score).m_LeaderboardBestGoogle;
                break;
        }

		// On every platform the scores come from the PlayerPrefs platform and go straight to the
		// caller's callback; m_LoadedScores and m_ScoresLoaded are left untouched.
		Singleton<PPrefsSocialPlatform>.Instance.LoadScores (szLBId, scoreCallback);
	}

    /// <summary>
    /// Returns if the ScoreInformation was loaded
    /// </summary>
	public static bool LeaderboardLoaded()
	{
		// Returns true after a load ends, including through the failure handlers, so
		// m_LoadedScores may still be empty when this is true.
		return m_ScoresLoaded;
	}
	
    /// <summary>
    /// Returns infromation loaded about a player's score
    /// </summary>
    public static ScoreInfo GetLeaderboardInfo(string playerID)
    {
        // The key must match the path that loaded the scores: the Google Play playerId, the raw
        // userID for LoadLeaderboard(string), the composed user-and-date key for
        // LoadLeaderboard(ILeaderboard), or the player alias for GameCircle. A missing key returns
        // null.
        ScoreInfo result;
        if (m_LoadedScores.TryGetValue(playerID, out result))
        {
            return result;
        }

        return null;
    }
    #endregion

    #region Amazon GameCircle

    /// <summary>
    /// Same steps as the Google Play success handler: set the popup position, mark the user
    /// authenticated, then merge achievements.
    /// </summary>
    private static void vGameCircleInitializeSuccess()
    {
        GameCircle.setPopUpLocation(GameCirclePopupLocation.BottomRight);

        m_Authenticated = true;

        vSyncAchievements();
    }

    private static void vGameCircleInitializeFailure(string p_strError)
    {
        Debug.LogError("--- GameCircle --- Could Not Initialize GameCircle: " + p_strError);
		FlurryAgent.Instance.onError ("Err", "Could Not Initialize GameCircle: " + p_strError, "SocialManager");
    }

    private static void vGameCircleAchievementUpdateSuccess()
    {
    }

    private static void vGameCircleAchievementUpdateFailure(string p_strError)
    {
        Debug.LogError("--- GameCircle --- Achievement Not Submitted: " + p_strError);
		FlurryAgent.Instance.onError ("Err", "Achievement Not Submitted: " + p_strError, "SocialManager");

    }
    private static void vGameCircleScoreReportSuccess()
    {
    }

    private static void vGameCircleScoreReportFailure(string p_strError)
    {
        Debug.LogError("--- GameCircle --- Score Could Not be Submitted: " + p_strError);
		FlurryAgent.Instance.onError ("Err", "Score Could Not be Submitted: " + p_strError, "SocialManager");

    }

    private static void vGameCircleLeaderboardLoadSuccess(GameCircleLeaderboard p_Leaderboard)
    {
        m_LoadedScores = new Dictionary<string, ScoreInfo>();

        for (int i = 0; i < p_Leaderboard.scores.Count; ++i)
        {
            ScoreInfo poScore = new ScoreInfo();

            poScore.leaderboardID = p_Leaderboard.id;
            poScore.value = p_Leaderboard.scores[i].scoreValue;
            poScore.formattedValue = p_Leaderboard.scores[i].scoreString;
            poScore.userID = p_Leaderboard.scores[i].playerAlias;
            poScore.rank = p_Leaderboard.scores[i].rank;

            // Dictionary.Add requires each playerAlias to be unique in the list; a repeat throws
            // ArgumentException before m_ScoresLoaded is set.
            m_LoadedScores.Add(p_Leaderboard.scores[i].playerAlias, poScore);
        }

        m_ScoresLoaded = true;
    }

    private static void vGameCircleLeaderboardLoadFailure(string p_strError)
    {
        Debug.LogError("--- GameCircle --- Could not Load Leaderboard: " + p_strError);
		FlurryAgent.Instance.onError ("Err", "Could not Load Leaderboard: " + p_strError, "SocialManager");

        // Sets the flag despite the failure so callers polling LeaderboardLoaded stop waiting.
        m_ScoresLoaded = true;

    }

    #endregion

    #region GPGS

    private static void vGooglePlayLicenseFailure()
    {
        Debug.LogError("-- Google Play --- License Check Failure!");
        // Signs out of Play Game Services after logging the license failure.
        PlayGameServices.signOut();
    }

    /// <summary>
    /// Completes the Android login started by Authenticate. It places toasts at the top, marks the
    /// user authenticated, which ends vLoadThread's wait, and merges achievement records.
    /// </summary>
    private static void vGooglePlayInitializeSuccess(string p_str)
    {

        PlayGameServices.setToastSettings(GPGToastPlacement.TOP);

        m_Authenticated = true;

        vSyncAchievements();
    }

    private static void vGooglePlayInitializeFailure(string p_strError)
    {
        Debug.LogError("--- Google Play --- Could Not Initialize Google Play: " + p_strError);

        FlurryAgent.Instance.onError("Err", "Could Not Initialize Google Play: " + p_strError, "SocialManager");
        // Signs out and leaves m_Authenticated false, so a later Authenticate call starts a new
        // login.
        PlayGameServices.signOut();
    }

    private static void vGooglePlayAchievementUpdateSuccess(string p_strAchievement, bool p_fNew)
    {
    }

    private static void vGooglePlayAchievementUpdateFailure(string p_strAchievement, string p_strError)
    {
        Debug.LogError("--- Google Play --- Achievement \"" + p_strAchievement + "\" Not Submitted: " + p_strError);
		FlurryAgent.Instance.onError ("Err", "Achievement \"" + p_strAchievement + "\" Not Submitted: " + p_strError, "SocialManager");

    }

    private static void vGooglePlayScoreReportSuccess(string p_strBoard, Dictionary<string, object> p_dictReport)
    {
        // Logs the report dictionary through a utility helper.
        Prime31.Utils.logObject(p_dictReport);
    }

    private static void vGooglePlayScoreReportFailure(string p_strBoard, string p_strError)
    {
        Debug.LogError("--- Google Play --- Score Could Not be Submitted to \"" + p_strBoard + "\": " + p_strError);
		FlurryAgent.Instance.onError ("Err", "Score Could Not be Submitted to \"" + p_strBoard + "\": " + p_strError, "SocialManager");

    }

    private static void vGooglePlayLeaderboardLoadSuccess(List<GPGScore> p_lstScores)
    {
        m_LoadedScores = new Dictionary<string, ScoreInfo>();

        for (int i = 0; i < p_lstScores.Count; ++i)
        {
            ScoreInfo poScore = new ScoreInfo();

            // Platform values are cast to long and int. Entries are keyed by playerId while userID
            // holds the display name. Add throws ArgumentException on a repeated playerId, before
            // m_ScoresLoaded is set.
            poScore.value = (long)p_lstScores[i].value;
            poScore.formattedValue = p_lstScores[i].formattedScore;
            poScore.userID = p_lstScores[i].displayName;
            poScore.rank = (int)p_lstScores[i].rank;

            m_LoadedScores.Add(p_lstScores[i].playerId, poScore);
        }

        m_ScoresLoaded = true;
    }

    private static void vGooglePlayLeaderboardLoadFailure(string p_strBoard, string p_strError)
    {
        Debug.LogError("--- Google Play --- Could not Load Leaderboard \"" + p_strBoard + "\": " + p_strError);
		FlurryAgent.Instance.onError ("Err", "Could not Load Leaderboard \"" + p_strBoard + "\": " + p_strError, "SocialManager");

        // As with the GameCircle failure, the flag is set so pollers stop waiting.
        m_ScoresLoaded = true;
    }

    #endregion

    #region Editor

    /// <summary>
    /// Filled in the Inspector. Array order supplies each definition's persistent index in Awake,
    /// and the array length sizes the saved progress array.
    /// </summary>
    public AchievementDefinition[] m_AchievementDefinitions;
    public bool m_Debug = true;

    #endregion
}
