/*
 * Drives the crowd that chases Le Vamp: each frame it slides this object along x toward a follow
 * distance picked by her health, fades crowd audio between volume levels for that same health
 * index, and checks whether she has been caught. Awake claims the singleton and registers the
 * audio sources, and each OnEnable resets state and starts vGetReady. vGetReady waits for
 * SessionData.bGameReady, then sets up sound and starts the vUpdate loop. When she is caught, the
 * frontmost registered mob transform's name goes into PersistentData.m_WhippingBoyMobMember, and
 * the WhippingBoy achievement is earned once every slot holds a name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Tries to follow the player around.
/// </summary>
public class ChaseManager : MonoBehaviour
{
    // Audio Sound Variables
    public AudioHelper.AudioSourceContainer[] m_SoundSources = null;
    /// <summary>
    /// One container is picked at random for each one-off crowd line.
    /// </summary>
    public AudioHelper.AudioClipContainer[] m_SoundVoices = null;

    /// <summary>
    /// Counted in vUpdate iterations, not seconds, and only while Time.timeScale is positive. With
    /// 60, a line is tried every 60 unpaused frames.
    /// </summary>
    public int m_SoundTriggerTimingInFrames = 0;

    /// <summary>
    /// Indexed by crowd state, which is the clamped health index. The value is written directly as
    /// the volume of every crowd source and the looping voice.
    /// </summary>
    public float[] m_SoundCrowdStateVolumes = null;

    /// <summary>
    /// Frames to wait after a state-change glide ends before gliding down to
    /// m_SoundCrowdDuckedVolumes for the same state.
    /// </summary>
    public int m_SoundDuckingDelayInFrames = 0;
    public float[] m_SoundCrowdDuckedVolumes = null;

    /// <summary>
    /// While the intro runs, the target x is capped at Le Vamp's x plus m_IntroOffset scaled by the
    /// remaining fraction. With 2 s and -5, 1 s left gives her x - 2.5.
    /// </summary>
    public float m_IntroTime = 2.0f;
    public float m_IntroOffset = -5.0f;

    /// <summary>
    /// Glide lengths are in frames, because m_SoundGlideTimer goes up by one per update. The short
    /// one is used when volume rises; the long one when it falls or ducks.
    /// </summary>
    private float m_SoundGlideInTime = 30.0f;
    private float m_SoundGlideOutTime = 420.0f;

    private AudioSource m_SoundLoopingVoice = null;

    private int audioFrameCount = 0;

    /// <summary>
    /// Matches the health index passed to vUpdateAudioState, so a change in health restarts a
    /// glide.
    /// </summary>
    private int m_SoundCurrentCrowdState = 0;
    private int m_SoundMaxCrowdState = 0;

    /// <summary>
    /// Each glide lerps from m_SoundPrevVolumeModifier toward this target; m_SoundVolumeModifier
    /// holds the value applied this frame.
    /// </summary>
    private float m_SoundTargetVolumeModifier = 0.0f;
    private float m_SoundPrevVolumeModifier = 0.0f;
    private float m_SoundVolumeModifier = 0.0f;

    private bool m_bUpdateSoundVolume = false;

    private int m_SoundDuckingFrameCount = 0;
    /// <summary>
    /// Armed when a state-change glide ends and cleared when the ducking glide ends, so ducking
    /// happens at most once per state change.
    /// </summary>
    private bool m_bUpdateDucking = false;

    private float m_SoundGlideTime = 0.0f;
    private float m_SoundGlideTimer = 0.0f;

    private bool m_bSoundActive = false;

    public SessionData m_SessionData;
    public GameObject m_VFXMobKill;

    public float[] m_FollowDistances;
    public float m_Lerp;

    private Transform m_Transform;

    /// <summary>
    /// Latch so the kill effect and achievement check run only once until vReset.
    /// </summary>
    private bool m_LeVampCaught = false;

    private bool m_Initialized = false;

    // singleton
    private static ChaseManager s_poSingleton = null;

    /// <summary>
    /// Stays null until an instance has run Awake.
    /// </summary>
    public static ChaseManager poGetInstance()
    {
        return s_poSingleton;
    }

    /// <summary>
    /// Static, so the lookup done in vCheckWhippingBoyAchievement is shared by all instances.
    /// </summary>
    private static AchievementDefinition m_AchievementWhippingBoy = null;

    #region Init & Setup Methods

    /// <summary>
    /// Set up references.
    /// </summary>
    void Awake()
    {
        // A later instance removes only this component; its GameObject stays.
        if (s_poSingleton)
        {
            Destroy(this);
            return;
        }

        // Singleton.
        s_poSingleton = this;

        m_Transform = transform;
        // Saved so vReset can put the crowd back where it was placed.
        m_OriginalLocalPosition = m_Transform.localPosition;

        // The GameObject's own AudioSource carries the looping crowd voice that vSetupSound
        // starts.
        m_SoundLoopingVoice = audio;

        AudioManager.vRegisterAudioSource(m_SoundLoopingVoice);

        if (m_SoundSources != null)
        {
            for (int i = 0; i < m_SoundSources.Length; i++)
            {
                AudioManager.vRegisterAudioSource(m_SoundSources[i].m_AudioSource);
            }
        }
    }

    /// <summary>
    /// Note: Called when the MonoBehaviour is enabled.
    /// </summary>
    void OnEnable()
    {
        // The first OnEnable runs before Start, so this vReset returns early; later re-enables
        // reset the position and the intro.
        vReset();

        StartCoroutine(vGetReady());
    }

    /// <summary>
    /// Set the initial values for component's properties.
    /// </summary>
    void Start()
    {
        // Must be set before vReset, or vReset returns without touching m_Transform.
        m_Initialized = true;

        vReset();
    }

    /// <summary>
    /// Waits until the game is ready, then kicks off the update method.
    /// </summary>
    /// <returns>True, but this should be ignored.</returns>
    IEnumerator vGetReady()
    {
        // Yields once per frame until the session reports it is ready.
        while (SessionData.bGameReady() == false)
        {
            yield return true;
        }

        vSetupSound();

        StartCoroutine(vUpdate());
    }
    #endregion


    #region Static Members
    /// <summary>
    /// Adds transforms to the m_MobList list so it can keep track of who the last one is.
    /// </summary>
    /// <param name="poTransform">The latest transform.</param>
    public static void vRegisterMob(Transform poTransform)
    {
        // Calls made before a singleton exists are dropped, not queued.
        if (!s_poSingleton)
        {
            return;
        }

        // The same transform is never added twice.
        if (!s_poSingleton.m_MobList.Contains(poTransform))
        {
            s_poSingleton.m_MobList.Add(poTransform);
        }
    }

    /// <summary>
    /// Clears the recorded mob members.
    /// </summary>
    public static void vInitPersistentData()
    {
        // Empty strings mark free slots in vCheckWhippingBoyAchievement, so this clears all
        // recorded killers.
        for (int iCurIndex = 0; iCurIndex < PersistentData.m_WhippingBoyMobMember.Length; iCurIndex++)
        {
            PersistentData.m_WhippingBoyMobMember[iCurIndex] = string.Empty;
        }
    }

    #endregion

    private void vReset()
    {
        if (m_Initialized == false)
        {
            return;
        }

        m_LeVampCaught = false;

        m_Transform.localPosition = m_OriginalLocalPosition;
        m_OffsetFromAnchor.Set(0.0f, 0.0f, 0.0f);

        m_IntroTimeRemaining = m_IntroTime;
    }

    private IEnumerator vUpdate()
    {
        while (true)
        {
            // Sound is frozen while paused, so its frame counters do not advance during a pause.
            if (Time.timeScale > 0.0f)
            {
                vUpdateSound();
            }

            UpdateCrowdPos();

            vCheckForDeath();

            yield return true;
        }
    }

    /// <summary>
    /// Checks for achievement, and to see if she's been caught.
    /// </summary>
    private void vCheckForDeath()
    {
        // is le vamp near the chase manager now?
        if (m_LeVampCaught || LeVamp.eGetCurrentState() != EStateMachineState.Dead
            || LeVamp.poGetTransform().position.x - m_Transform.position.x >= 1.0f)
        {
            // Caught only when not already latched, her state is Dead, and her x is less than 1
            // unit ahead of the crowd (being behind also counts).
            return;
        }

        m_LeVampCaught = true;

        // They win!  So cool!
        VFXManager.poPlayAttached(m_VFXMobKill, LeVamp.poGetTransform(), true);

        // Maybe win big time!
        // Check the achievement - Whipping Boy
        vCheckWhippingBoyAchievement();
    }

    /// <summary>
    /// Returns to GameManager to see if things need to be wrapped up.
    /// </summary>
    /// <returns>true if Le Vamp is caught and killed</returns>
    public bool bIsCaught()
    {
        return m_LeVampCaught;
    }

    private Vector3 m_OffsetFromAnchor = new Vector3(0.0f, 0.0f, 0.0f);

    /// <summary>
    /// Updates the crowds position.
    /// </summary>
    private void UpdateCrowdPos()
    {
        // Skips the whole move, and the audio-state update below it, on paused frames.
        if (Time.deltaTime <= 0.0f)
        {
            return;
        }

        if (m_IntroTimeRemaining > 0.0f)
        {
            m_IntroTimeRemaining -= Time.deltaTime;
        }

        // Health is truncated and clamped to [0, Length-1]; 2.7 gives 2, and 9 with four distances
        // gives 3. With an empty array, Clamp yields -1 and Max lifts it to 0.
        int health = Mathf.Max(0, Mathf.Clamp((int)LeVamp.poGetHealth().fGetHealth(), 0, m_FollowDistances.Length - 1));

        float absoluteTargetX = 0.0f;

        // An empty distance array leaves the target at x = 0.
        if (m_FollowDistances.Length > 0)
        {
            absoluteTargetX = m_FollowDistances[health];

            if (m_IntroTimeRemaining > 0.0f)
            {
                //trick the crowd into running off screen during intro
                float offsetX = LeVamp.poGetTransform().position.x + (m_IntroOffset * m_IntroTimeRemaining / m_IntroTime);
                // Min takes whichever x is further left, holding the crowd back until the intro
                // ends.
                absoluteTargetX = Mathf.Min(absoluteTargetX, offsetX);
            }

            // The target is scaled by width over height. At 1920x1080 this is about 1.78, so -3
            // becomes about -5.33.
            float fRelativeAspectRatio = ((float)Screen.width / (float)Screen.height);
            absoluteTargetX *= fRelativeAspectRatio;
        }

        Vector3 newPosition = m_Transform.localPosition;
        // Moves a fraction m_Lerp*deltaTime of the remaining gap. With 2 and 0.016 s that is 3.2%,
        // and Lerp clamps the fraction at 1.
        newPosition.x = Mathf.Lerp(newPosition.x, absoluteTargetX, m_Lerp * Time.deltaTime);

        if (m_Transform.localPosition != newPosition)
        {
            m_Transform.localPosition = newPosition;
        }

        // The same health index that picked the follow distance sets the crowd audio state.
        vUpdateAudioState(health);
    }

    #region Crowd Sounds
    private void vSetupSound()
    {
        // For the crowd sounds.
        audioFrameCount = 0;
        m_SoundDuckingFrameCount = 0;
        if (UpgradeManager.poGetInstance() != null)
        {
            // The starting-health upgrade sets the first state, and 0 is raised to 1.
            m_SoundCurrentCrowdState = (int)UpgradeManager.fGetUpgradeValue(UpgradeManager.poGetUpgrade("UpgradeStartingHealth"));
            if (m_SoundCurrentCrowdState == 0)
            {
                m_SoundCurrentCrowdState = 1;
            }
        }
        else
        {
            m_SoundCurrentCrowdState = 1;
        }

        m_SoundMaxCrowdState = m_SoundCrowdStateVolumes.Length;
        // An out-of-range state keeps the earlier m_SoundVolumeModifier.
        if (m_SoundCurrentCrowdState < m_SoundMaxCrowdState && m_SoundCurrentCrowdState >= 0)
        {
            m_SoundVolumeModifier = m_SoundCrowdStateVolumes[m_SoundCurrentCrowdState];
        }

        // The target equals the current volume, so the first volume pass ends at once: it applies
        // the volume and arms ducking.
        m_SoundTargetVolumeModifier = m_SoundVolumeModifier;
        m_bUpdateSoundVolume = true;
        m_bUpdateDucking = false;
        m_bSoundActive = true;
        m_SoundGlideTime = m_SoundGlideOutTime;

        vPlayIndividualCrowdVoice();
        m_SoundLoopingVoice.Play();
    }

    private void vPlayIndividualCrowdVoice()
    {
        // The int form of Random.Range excludes the upper bound. A null container plays nothing.
        AudioHelper.AudioClipContainer oTempContainer = m_SoundVoices[UnityEngine.Random.Range(0, m_SoundVoices.Length)];
        if (oTempContainer != null)
        {
            // The first idle source takes the line; if every source is busy, the line is dropped.
            for (int i = 0; i < m_SoundSources.Length; i++)
            {
                if (m_SoundSources[i].m_AudioSource && !m_SoundSources[i].m_AudioSource.isPlaying)
                {
                    m_SoundSources[i].vPlaySoundFromContainer(oTempContainer);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Updates the crowd state so that the volumes are raised or not.
    /// </summary>
    /// <param name="state">The current audio state.</param>
    private void vUpdateAudioState(int state)
    {
        if (m_SoundCurrentCrowdState != state)
        {
            // States outside the volume table are ignored, and the current state stays.
            if (state >= 0 && state < m_SoundMaxCrowdState)
            {
                m_SoundCurrentCrowdState = state;
                // The glide starts from the volume applied now, even if an earlier glide was cut
                // short.
                m_SoundPrevVolumeModifier = m_SoundVolumeModifier;
                if (m_SoundCurrentCrowdState < m_SoundCrowdStateVolumes.Length && m_SoundCurrentCrowdState >= 0)
                {
                    m_SoundTargetVolumeModifier = m_SoundCrowdStateVolumes[m_SoundCurrentCrowdState];
                    if (m_SoundTargetVolumeModifier > m_SoundVolumeModifier)
                    {
                        m_SoundGlideTime = m_SoundGlideInTime;
                    }
                    else
                    {
                        m_SoundGlideTime = m_SoundGlideOutTime;
                    }
                }
                // Restarts the glide timer and cancels any pending duck, which will re-arm when
                // this glide ends.
                m_bUpdateSoundVolume = true;
                m_SoundGlideTimer = 0.0f;
                m_bUpdateDucking = false;
            }
        }
    }

    /// <summary>
    /// Timing triggered when the crowd says one-off lines and adjusts volumes.
    /// </summary>
    private void vUpdateSound()
    {
        // Update the voice.
        // Timing.
        if (audioFrameCount >= m_SoundTriggerTimingInFrames && m_bSoundActive)
        {
            vPlayIndividualCrowdVoice();
            audioFrameCount = 0;
        }

        // Ducking.
        if (m_bUpdateDucking && !m_bUpdateSoundVolume)
        {
            m_SoundDuckingFrameCount++;
            if (m_SoundDuckingFrameCount >= m_SoundDuckingDelayInFrames)
            {
                // If the state has no ducked volume, the counter stays past the delay and this
                // check fails every frame.
                if (m_SoundCurrentCrowdState < m_SoundCrowdDuckedVolumes.Length)
                {
                    m_SoundPrevVolumeModifier = m_SoundVolumeModifier;
                    m_SoundTargetVolumeModifier = m_SoundCrowdDuckedVolumes[m_SoundCurrentCrowdState];
                    // Left true so that when this glide ends, the toggle below clears it.
                    m_bUpdateDucking = true;
                    m_bUpdateSoundVolume = true;
                    m_SoundDuckingFrameCount = 0;
                    m_SoundGlideTime = m_SoundGlideOutTime;
                }
            }
        }

        // Update the volumes.
        if (m_bUpdateSoundVolume)
        {
            if (m_SoundVolumeModifier != m_SoundTargetVolumeModifier)
            {
                // Fraction = timer / glide length; with 30 frames, frame 15 is halfway. Once the
                // timer reaches the length, Lerp returns the target, and the else branch runs on
                // the next frame.
                m_SoundVolumeModifier = Mathf.Lerp(m_SoundPrevVolumeModifier, m_SoundTargetVolumeModifier, (m_SoundGlideTimer / m_SoundGlideTime));
                m_SoundGlideTimer++;
            }
            else
            {
                // After a state-change glide this arms ducking; after the ducking glide it disarms
                // it.
                if (!m_bUpdateDucking)
                {
                    m_bUpdateDucking = true;
                }
                else
                {
                    m_bUpdateDucking = false;
                }
                m_bUpdateSoundVolume = false;
                m_SoundGlideTimer = 0.0f;
            }
            // Volume is pushed to every source each frame while a glide is active, including the
            // frame it ends.
            for (int i = 0; i < m_SoundSources.Length; i++)
            {
                if (m_SoundSources[i].m_AudioSource)
                {
                    m_SoundSources[i].m_AudioSource.volume = m_SoundVolumeModifier;
                }
            }
            m_SoundLoopingVoice.volume = m_SoundVolumeModifier;
        }

        // Counts toward the next one-off line; it is reset only when a line is triggered.
        audioFrameCount++;
    }
    #endregion

    #region Achievements
    ///<summary> Whipping boy achievement </summary>
    /// <summary> Keep track of last 9 Robbie's killers. </summary>  
    private void vCheckWhippingBoyAchievement()
    {
        // The registered mob transform with the greatest world x is taken as the one that caught
        // her; destroyed or null entries are skipped.
        Transform curLatestTransform = null;
        //Get the Robbie chasing Le Vamp.
        foreach (Transform curTransform in m_MobList)
        {
            if (curTransform != null
                && (curLatestTransform == null || (curTransform.position.x > curLatestTransform.position.x)))
            {
                curLatestTransform = curTransform;
            }
        }

        // With no live mob transform, nothing is recorded.
        if (curLatestTransform == null)
        {
            return;
        }

        // Add it to the list of kills.
        for (int i = 0; i < PersistentData.m_WhippingBoyMobMember.Length; i++)
        {
            // The name fills the first empty slot. The loop stops early if the name is already
            // stored, so each slot holds a distinct name.
            if (PersistentData.m_WhippingBoyMobMember[i] == null || PersistentData.m_WhippingBoyMobMember[i].Length <= 0)
            {
                PersistentData.m_WhippingBoyMobMember[i] = curLatestTransform.name;
                // Done here to find an open slot.
                break;
            }
            else if (PersistentData.m_WhippingBoyMobMember[i].Equals(curLatestTransform.name))
            {
                break;
            }
        }

        // Earned only when no slot is null or empty, that is after as many distinct catchers as
        // the array has slots.
        bool bAchievementEarned = true;
        foreach (String sName in PersistentData.m_WhippingBoyMobMember)
        {
            if (sName == null || sName.Length <= 0)
            {
                bAchievementEarned = false;
                break;
            }
        }
        if (bAchievementEarned == true)
        {
            // Get the persistent index.
            if (m_AchievementWhippingBoy == null)
            {
                // Looked up once and cached in the static field.
                m_AchievementWhippingBoy = SocialManager.poGetAchievementDefinition(EAchievement.WhippingBoy);
            }

            SocialManager.vEarnAchievement(m_AchievementWhippingBoy);
        }
    }
    #endregion

    private Vector3 m_OriginalLocalPosition;
    private float m_IntroTimeRemaining;
    private List<Transform> m_MobList = new List<Transform>();
}
