using System;
using UnityEngine;

#region SocialManager related structs

[Serializable]
public class AchievementDefinition
{
    public String m_GameCircleID;
    public String m_GooglePlayID;
    public double m_Goal;
    public EAchievement m_AchievementEnum;

    private double m_DebugProgress;

    /// <summary>
    /// Sets the index in the persistent progress array for this Achievement.  Called from
    /// vUpdateIndices.  
    /// </summary>
    /// <param name="nIndex">The index to use when querying PersistentData.m_AchievementProgress</param>
    public void vSetPersistentIndex(int nIndex)
    {
        // The default -1 makes every progress call a no-op until an index is assigned.
        m_PersistentIndex = nIndex;
    }

    /// <summary>
    /// Does not commit data to the OS.  Updates the local map only.
    /// 
    /// The progress is represented as a double.
    /// </summary>
    /// <param name="fProgress">% progress, [0,100]</param>
    public void vSetProgress(double fProgress)
    {
        // Progress is written only when the progress array exists and an index has been assigned;
        // otherwise the call does nothing.
        if (PersistentData.m_AchievementProgress == null || m_PersistentIndex < 0)
        {
            return;
        }

        // Do some range checking.
        if (fProgress < 0)
        {
            fProgress = 0;
        }
        else if (fProgress > c_fAchievementMaxValue)
        {
            fProgress = c_fAchievementMaxValue;
        }

        PersistentData.m_AchievementProgress[m_PersistentIndex] = fProgress;
        // m_DebugProgress is written but never read in this class.
        m_DebugProgress = fProgress;
    }

    /// <summary>
    /// Does not commit info to the OS.  Gets the progress from the current persistent data.
    /// </summary>
    public double fGetProgress()
    {
        if (PersistentData.m_AchievementProgress == null || m_PersistentIndex < 0)
        {
            return 0;
        }

        return PersistentData.m_AchievementProgress[m_PersistentIndex];
    }

    /// <summary>
    /// Does not commit info to the OS.  Checks the state in the persistent data.
    /// 
    /// bCompleted is defined to be when progress is equal to the goal AND it is committed to the OS.
    /// If not explicitly committed, the progress bars will possibly show 100% but bCompleted() will 
    /// return false since it has not been explicitly committed.
    /// </summary>
    public bool bCompleted()
    {
        if (PersistentData.m_AchievementProgress == null || m_PersistentIndex < 0)
        {
            return false;
        }


        // Any stored progress at or above 100 counts as completed; no separate commit flag is
        // checked here.
        return (PersistentData.m_AchievementProgress[m_PersistentIndex] >= c_fAchievementMaxValue);
    }

    //The internal index to use with PersistentData.cs
    private int m_PersistentIndex = -1;
    /// <summary>
    /// This is the full-progress value that vSetProgress clamps to and that bCompleted compares
    /// against.
    /// </summary>
    public const double c_fAchievementMaxValue = 100.0;
}
#endregion
