/*
 * Holds program-wide save settings as statics: a base file name, data and backup extensions, a
 * path, and three flags for loading a backup, trying a backup and recording success.
 */
using System.IO;
using UnityEngine;


public class SaveLoadProcess : MonoBehaviour {

    static private string m_szPDFilename = "levamp";
    static private string m_szPDExt = ".pd";
    static private string m_szBackupExt = ".ppd";
    static private string m_szPDPath = "/";

    static public string Filename { get { return m_szPDFilename; } }
    static public string Ext { get { return m_szPDExt; } }
    static public string BackupExt { get { return m_szBackupExt; } }
    static public string Path { get { return m_szPDPath; } }

    static private bool m_bLoadBackup = false;
    static private bool m_bTryBackup = false;
    static private bool m_bSuccess = false;
    static public bool LoadBackup 
    {
        get { return m_bLoadBackup; }
        set { m_bLoadBackup = value; }
    }
    static public bool TryBackup
    {
        get { return m_bTryBackup; }
        set { m_bTryBackup = value; }
    }
    static public bool Success
    {
        get { return m_bSuccess; }
        set { m_bSuccess = value; }
    }

    /// <summary>
    /// Clears Success and sets both backup flags together, so a new run starts without an earlier
    /// result.
    /// </summary>
    static public void Init( bool loadBackup, bool tryBackup )
    {
        m_bSuccess = false;
        m_bLoadBackup = loadBackup;
        m_bTryBackup = tryBackup;
    }
}
