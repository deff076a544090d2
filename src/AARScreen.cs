/*
 * Runs the after-action screen each time its object is enabled. Each enable counts and saves a
 * played game, resets level charms, starts the screen music and picks the line shown under the
 * score. Child colliders are collected once and switched off at start. Update switches them back
 * on only after the Store tutorial reports complete, and PresentMarketTutorial can start that
 * tutorial. Menu exits disable the colliders and fade to black with a string matching a method
 * here, such as ReturnToMainMenu, which disables this scene and loads Frontend. RestartLevel
 * instead re-enables the Gameplay scene.
 */
using UnityEngine;
using System;

public class AARScreen : MonoBehaviour
{
    public Animation m_animMissionList = null;
    public Animation m_animLeaderboard = null;
    public UILocalize m_underScoreLabel = null;
    public AudioClip m_SoundAARStart = null;

    [HideInInspector] public string m_groundedText = null;
    [HideInInspector] public string m_newHighScoreText = null;

    /// <summary>
    /// Localization keys; Initialize picks one at random on every visit and shows its localized
    /// text unless the high score line applies.
    /// </summary>
    public string[] m_possibleGroundedText = null;

    private Collider[] m_colliders;
    private Score m_score;
    /// <summary>
    /// Latches reset by Initialize, so Update re-enables the colliders a single time per visit
    /// rather than every frame.
    /// </summary>
    private bool m_storeTutorialCompleted;
    private bool m_allCollidersEnabled;

    void Start()
    {
        //grab the score hud element childed to the main canvas of this screen
        if (m_score == null)
        {
            m_score = GetComponentInChildren<Score>();
        }
    }

    /// <summary>
    /// Runs on every show of the screen, so nGamesPlayed rises once per visit and is saved at once.
    /// </summary>
    private void OnEnable()
    {
        CharmCurseManager.vResetLevel();
        ++PersistentData.nGamesPlayed;
        PersistentData.vSave();
        Initialize();
        AudioManager.vPlayUISound(m_SoundAARStart, 0.3f, 1.0f);
    }
    
    private void Update()
    {
        // Escape leaves the screen before that frame's tutorial checks run.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            //go back to the start menu
            PrepareToReturnToMainMenu();
            return;
        }

        if (TutorialManager.bTutorialComplete(ETutorialObject.Store) && !m_storeTutorialCompleted)
        {
            m_storeTutorialCompleted = true;
        }

        // If the tutorial was finished earlier, this fires on the first frame after Initialize
        // disabled the colliders.
        if (m_storeTutorialCompleted && !m_allCollidersEnabled)
        {
            EnableAllColliders(true);
            m_allCollidersEnabled = true;
        }
    }

    private void OnApplicationFocus(bool p_fFocus)
    {
        if (p_fFocus)
        {
            AudioManager.vPlayLoopingMusicCue(AudioManager.LoopingMusicCue.AAR);
        }
    }

    void Initialize()
    {
        m_storeTutorialCompleted = false;
        m_allCollidersEnabled = false;

        // Blocks input on this screen until Update sees the Store tutorial finished; the first
        // call also fills m_colliders.
        DisableAllColliders();

        if (m_animMissionList && !m_animMissionList.enabled)
        {
            m_animMissionList.enabled = true;
        }

        if (m_animLeaderboard && !m_animLeaderboard.enabled)
        {
            m_animLeaderboard.enabled = true;
        }

        AudioManager.vPlayLoopingMusicCue(AudioManager.LoopingMusicCue.AAR);

        AudioManager.vResetPowerUpCount();
        StatManager.vReportToLeaderboards();
        StatManager.vFlurrySession();

        m_newHighScoreText = Localization.instance.Get("AAR_HighScore");

        // With int bounds Random.Range excludes the maximum, so four entries give an index from 0
        // to 3.
        int randomNum = UnityEngine.Random.Range(0, m_possibleGroundedText.Length);
        m_groundedText = m_possibleGroundedText[randomNum];

        m_groundedText = Localization.instance.Get(m_groundedText);

        // A new high score shows the high score line only while social sign-in has not completed;
        // a signed-in player or an unimproved score gets the grounded line.
        if (StatManager.poGetStat(EStat.Score).m_bImproved)
        {
            if (!SocialManager.authenticationComplete)
            {
                m_underScoreLabel.key = m_newHighScoreText;
                m_underScoreLabel.Localize();
            }
            else
            {
                m_underScoreLabel.key = m_groundedText;
                m_underScoreLabel.Localize();
            }
        }

        else
        {
            m_underScoreLabel.key = m_groundedText;
            m_underScoreLabel.Localize();
        }
    }

    public void PresentMarketTutorial()
    {
        // Skipped when the tutorial is done or a PopupDialog scene is loaded or loading, so the
        // tutorial does not open over a popup.
        if (!TutorialManager.bTutorialComplete(ETutorialObject.Store) &&
            !SceneManager.isSceneLoaded("PopupDialog") &&
            !SceneManager.isSceneLoading("PopupDialog"))
        {
            DisableAllColliders();
            TutorialManager.vInitTutorial(transform, ETutorialObject.Store);
        }
    }

    /// <summary>
    /// Sets the cached colliders toward the requested state and refreshes the colour of a UIButton
    /// on the same object; does nothing until DisableAllColliders has filled the cache.
    /// </summary>
    void EnableAllColliders(bool enable)
    {
        if (m_colliders != null)
        {
            for (int i = 0; i < m_colliders.Length; ++i)
            {
                if (m_colliders[i].enabled != enable)
                {
                    m_colliders[i].enabled = enable;
                    if (m_colliders[i].GetComponent<UIButton>())
                    {
                        m_colliders[i].GetComponent<UIButton>().UpdateColor(enable, true);
                    }
                }
                else
                {
                    return;
                }
            }
        }
    }

    void PrepareToRestartLevel()
    {
        DisableAllColliders();
    }

    void PrepareToOpenLeCryptMenu()
    {
        DisableAllColliders();
        FullscreenFade.FadeToBlack("OpenLeCryptMenu", gameObject, 0.0f);
    }

    void PrepareToReturnToMainMenu()
    {
        DisableAllColliders();
        FullscreenFade.FadeToBlack("ReturnToMainMenu", gameObject, 0.0f);
    }

    void DisableAllColliders()
    {
        // Collected on the first call only; GetComponentsInChildren skips inactive objects by
        // default, so children inactive at that moment are left out of the cache.
        if (m_colliders == null)
        {
            m_colliders = GetComponentsInChildren<Collider>();
        }

        EnableAllColliders(false);
    }

    void OpenLeCryptMenu()
    {
        MainMenuScreen.AutoOpenLeCryptMenu();
        ReturnToMainMenu();
    }

    void RestartLevel()
    {
        // Returns to play without a scene load: Gameplay is re-enabled, this scene disabled, and
        // the environment reset and reactivated.
        SceneManager.EnableScene("Gameplay");
        SceneManager.DisableScene("AAR");
        CameraManager.Instance().SetActiveCamera("Gameplay Camera");
        BLSEnvironmentManager.poGetInstance().vReset();
        BLSEnvironmentManager.poGetInstance().gameObject.SetActive(true);
        AudioManager.vPlayLoopingMusicCue(AudioManager.LoopingMusicCue.Gameplay);
    }

    void ReturnToMainMenu()
    {
        // Clears the fade started by PrepareToReturnToMainMenu or PrepareToOpenLeCryptMenu.
        FullscreenFade.FadeFromBlack(string.Empty, null, 0.0f);
        MainMenuScreen.SetStartButtonEnabledFlag(true);
        // TreeBridge.vGetReady waits on bGameReady before starting its state machine.
        SessionData.vSetGameReady(false);
        SceneManager.LoadScene("Frontend");
        SceneManager.DisableScene("AAR");
        CameraManager.Instance().SetActiveCamera("Menu Camera");
        BLSEnvironmentManager.poGetInstance().vReset();
        BLSEnvironmentManager.poGetInstance().gameObject.SetActive(true);
    }

    public void OnAddFriendActivate()
    {
        
    }

    public void OnFBActivate()
    {
        Debug.Log("Facebook Post");

        FlurryAgent.Instance.logEvent("FacebookOnFBActivate");
        
        Stat stat = null;
        string strScore, sUrl;
        // The session score is cast to int, so 1234.7 becomes 1234, which replaces <P> in the
        // localized description.
        int score = (int)StatManager.fGetStatSession(ref stat, EStat.Score);
        strScore = score.ToString();

        sUrl = "https://www.facebook.com/dialog/feed?";
        sUrl += "app_id=YOUR_FACEBOOK_APP_ID&";
        sUrl += "redirect_uri=https://www.facebook.com/examplegamepage&";
        sUrl += "display=touch&";
        sUrl += "link=" + Localization.instance.Get("FacebookPostLinkURL") + "&";
        sUrl += "picture=" + Localization.instance.Get("FacebookPostPicURL") + "&";
        sUrl += "name=" + Localization.instance.Get("FacebookPostTitle") + "&";
        sUrl += "caption=" + Localization.instance.Get("FacebookPostCaption") + "&";

        switch (SocialManager.ePlatform)
        {
            case SocialManager.ESocialPlatform.GooglePlay:
                sUrl += "description=" + Localization.instance.Get("FacebookPostDescription").Replace("<P>", strScore);
                break;
            case SocialManager.ESocialPlatform.Local:
                sUrl += "description=" + Localization.instance.Get("FacebookPostDescription").Replace("<P>", strScore);
                break;
            default:
                sUrl += "description=" + Localization.instance.Get("FacebookPostDescription").Replace("<P>", strScore);
                break;
        }

        Application.OpenURL(sUrl.Replace(" ", "%20"));
    }
}
