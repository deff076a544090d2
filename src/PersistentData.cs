/*
Read data:
PersistentData.nCoins

Modify data:
PersistentData.vAdjustCoins(nValue)
*/

using UnityEngine;
using System.Collections;
using System.IO;
using TelreDor;
using System.Collections.Generic;
using System.Text;

public class PersistentData : MonoBehaviour {
	
	/// <summary>
	/// Copied into the static s_GamesBeforeRateMePrompt in Awake, so only the surviving singleton's
	/// value counts.
	/// </summary>
	public int m_RateMePromptAfter = 4;
	
	static int s_GamesBeforeRateMePrompt;
	
    private static int m_Coins = 0;
    private static bool m_bHasSeenIntroCinema = false;
	
    public static int nCoins {
        get {
            return m_Coins;
        }
    }
	
    /// <summary>
    /// Negative amounts are recorded as francs spent before clamping. With 50 coins, -80 adds 80 to
    /// the stat and leaves 0 coins. Positive amounts are simply added.
    /// </summary>
    public static void vAdjustCoins(int nValue) {
        if(nValue < 0) {
            Stat poStat = null;
            StatManager.vAdjustStat(ref poStat, EStat.FrancsSpent, (uint)(-nValue));
        }
        
        m_Coins = Mathf.Max(0, m_Coins + nValue);
    }
    
    public static bool bHasSeenIntroCinema {
        get { return m_bHasSeenIntroCinema; }
        set { m_bHasSeenIntroCinema = value; }
    }

    /////////////////////////////////////////////
    
    private static PersistentData s_poSingleton = null;
    private static bool m_bIsLoaded = false;
    
    public static double[]    m_AchievementProgress = null;
    public static string[]    m_WhippingBoyMobMember = new string[8];
    public static int[]       m_CharmCurseCount = new int[7];
    public static bool[]      m_MissionActive = null;
    public static bool[]      m_MissionAvailable = null;
    public static float[]     m_MissionProgress = null;
    public static int         m_RankManagerRank = 0;
    public static int         m_RankManagerPoints = 0;
    public static int[]       m_RankManagerRankValueIndex = null;
    public static int[]       m_UpgradeLevelsAcquired = null;
    public static bool[]      m_TutorialComplete = new bool[17];

    private static bool       m_bTutorialsEnabled = true;

    public static float[]      m_StatsBest = new float[60];
    public static float[]      m_StatsTotal = new float[60];

    public static bool isLoaded {
        get { return m_bIsLoaded; }
    }
    public static bool bTutorialsAreEnabled {
       get { return m_bTutorialsEnabled; }
        set { m_bTutorialsEnabled = value; }
    }

    public static int nGamesPlayed { get { return s_GamesPlayed; } set { s_GamesPlayed = value; } }
    static int s_GamesPlayed = 0;
    public static bool bRateMePromptEnabled { get { return m_RateMePromptEnabled; } set { m_RateMePromptEnabled = value; } }
    static bool m_RateMePromptEnabled = true;
    /// <summary>
    /// True once the games played reach the threshold. With the default of 4, games 4 and up show
    /// the prompt while it is enabled.
    /// </summary>
    public static bool bShouldShowRateMePrompt { get { return m_RateMePromptEnabled && !(s_GamesPlayed < s_GamesBeforeRateMePrompt); } }

    static string m_szPDFilename = "levamp.pd";
    static string m_szPDPath = "/";

    /// <summary>
    /// Keeps the first instance; later instances remove only their own component. Loading runs as a
    /// coroutine because it has to wait for other managers to exist.
    /// </summary>
    private void Awake() {
        if(s_poSingleton) {
            Destroy(this);
            return;
        }
        else {
            s_poSingleton = this;
        }

        m_bIsLoaded = false;
        
    	s_GamesBeforeRateMePrompt = m_RateMePromptAfter;
		
        StartCoroutine(vLoadThread());
        string sTmp = m_szPDFilename;
        sTmp = m_szPDPath;
    }

    /// <summary>
    /// Deletes the save file vSave writes (Filename + Ext) and its backup.
    /// </summary>
    public static void vDelete() {
        string szPath = string.Empty;
        szPath = Application.persistentDataPath + SaveLoadProcess.Path;
        szPath += SaveLoadProcess.Filename;
        
        foreach(string szExt in new string[] { SaveLoadProcess.Ext, SaveLoadProcess.BackupExt }) {
            if(File.Exists(szPath + szExt)) {
                File.Delete(szPath + szExt);
            }
        }
        // Once the files are gone, in-memory state goes back to defaults, so a later vSave writes
        // defaults rather than the deleted progress.
        vReset();
        
        MissionManager.poGetInstance().vDelete();
        CharmCurseManager.vDelete();
    }

    /// <summary>
    /// Resets the static fields directly, then each manager restores its own persisted defaults.
    /// </summary>
    private static void vReset() {
        m_Coins = 0;
        m_bHasSeenIntroCinema = false;

        ChaseManager.vInitPersistentData();
        CharmCurseManager.vInitPersistentData();
        MissionManager.vInitPersistentData();
        RankManager.vInitPersistentData();
        UpgradeManager.vInitPersistentData();
        TutorialManager.vInitPersistentData();
        StatManager.vInitPersistentData();

        ClothingManager.vInitPersistentData();
    }
    
    /// <summary>
    /// Builds the 16-byte save key from the device identifier, read as hex digits. Each character
    /// becomes a 4-bit value ('0'-'9' give 0-9, 'A'-'F' and 'a'-'f' give 10-15). Values are written
    /// from position min(length, 32) - 1 downward, so the first character lands in the last nibble
    /// used. For "AB", idx starts at 1. 'A' gives 10, added as the low nibble of key[0], then 'B'
    /// gives 11, shifted into the high nibble, so key[0] = 0xBA.
    /// </summary>
    private static byte[] GetKey() {
        string id = SystemInfo.deviceUniqueIdentifier.ToString();
        int len = id.Length;

        byte[] key = new byte[16];

        int idx = (len > 32) ? 32 : len;
        idx--;
        int iInc = -1;
        char nextRawByte;
        byte[] idBytes = UTF8Encoding.UTF8.GetBytes(id);
        
        for(int ii = 0; ii < idBytes.Length; ++ii) {
        
            nextRawByte = (char)idBytes[ii];
            
            byte nextByte = (byte)nextRawByte;
            if('A' > nextByte) {
                nextByte -= (byte)48;
            }
            else {
                if('a' > nextByte) {
                    nextByte = (byte)( 10 + nextByte - (byte)65);
                }
                else {
                    nextByte = (byte)( 10 + nextByte - (byte)97);
                }
            }

            key[idx/2] += (idx % 2 == 0) ? (byte)(nextByte << 4) : nextByte;

            idx += iInc;
            // Stops after at most 32 characters, which fill all 16 bytes. Shorter identifiers fill
            // only the lower bytes.
            if (idx < 0 || idx >= 32) {
                break;
            }
        }
        
        return key;
    }
    
    /// <summary>
    /// Written first in every save as a header. Bit i is set when the i-th listed object was found,
    /// and vLoad compares it with the same mask built at load time.
    /// </summary>
    private class SaveObjectData {
        public uint SavedObjects = 0;
    	
        public SaveObjectData() {}
    }
    
    /// <summary>
    /// Writes the header and then each found object through MarshallFile using the device key. The
    /// backup copy is refreshed only when every object was written without error, so a failed save
    /// keeps the previous backup. ClothingManager saves on its own first.
    /// </summary>
    public static void vSave() {
        ClothingManager.vSave();
        
        MarshallFile file = null;
        try {
            string szPath = Application.persistentDataPath + SaveLoadProcess.Path;
            string szFilename = szPath + SaveLoadProcess.Filename + SaveLoadProcess.Ext;
            
            string szBackupFile = szPath + SaveLoadProcess.Filename + SaveLoadProcess.BackupExt;
            file = new MarshallFile(szFilename, MarshallFile.StreamType.STREAM_OUT, GetKey());
            
            if(file == null || !file.Valid) {
                return;
            }
            
            string[] szObjectNameList = new string[] { "PersistentData" };
            System.Type[] audObjectTypeList = new System.Type[] { typeof(PersistentData) };
            
            SaveObjectData saveObjectData = new SaveObjectData();
            int ii = 0;
            List<object> objectsToSave = new List<object>();
            foreach(string szObjectName in szObjectNameList) {
                GameObject poObject = GameObject.Find(szObjectName);
                System.Type audObjectType = audObjectTypeList[ii];
                
                if(poObject != null && poObject.GetComponent(audObjectType) != null) {
                    objectsToSave.Add(poObject.GetComponent(audObjectType));
                    // With only "PersistentData" listed, finding it sets bit 0, giving a mask of
                    // 1. The & 0x1f keeps the shift within 0-31.
                    saveObjectData.SavedObjects |= (uint)1 << (ii & 0x1f);
                }
                ++ii;
            }
            
            // If the header fails, the method returns without Finish and without touching the
            // backup; finally still destroys the file.
            if(!file.Marshall(saveObjectData)) {
                return;
            }
            
            int errors = 0;
            foreach(object objectToSave in objectsToSave) {
                if(!file.Marshall(objectToSave)) {
                    UnityEngine.Debug.LogError("ERROR!");
                    ++errors;
                }
            }
            
            file.Finish();
            
            if(errors == 0) {
                File.Copy(szFilename, szBackupFile, true);
            }
        }
        finally {
            if(file != null) {
                file.Destroy();
            }
        }
    }
    
    /// <summary>
    /// Waits one frame at a time until the social, charm/curse, mission, rank, upgrade and stat
    /// managers all exist, then loads. m_bIsLoaded is raised before those managers load their own
    /// data, and the component disables itself at the end.
    /// </summary>
    IEnumerator vLoadThread() {
        while(!SocialManager.poGetInstance() ||
              !CharmCurseManager.poGetInstance() ||
              !MissionManager.poGetInstance() ||
              !RankManager.poGetInstance() ||
              !UpgradeManager.poGetInstance() ||
              !StatManager.poGetInstance()) {

            yield return true;
        }
        
        // Defaults are set before reading, so anything the load does not read keeps a fresh value.
        vReset();
        
        SocialManager.vInitPersistentData();
        SaveLoadProcess.Init(false, true);
        vLoad();
        // A failed load throws away any partly read values and deletes all PlayerPrefs.
        if(!SaveLoadProcess.Success) {
            vReset();
            
            PlayerPrefs.DeleteAll();
            
            SocialManager.vInitPersistentData();
        }

        m_bIsLoaded = true;
        
        MissionManager.poGetInstance().vLoad();
        CharmCurseManager.vLoad();
        ClothingManager.vLoad();
        
        this.enabled = false;
    }
    
    /// <summary>
    /// Opens the main file, or the backup file when SaveLoadProcess reports that a backup is being
    /// loaded. A missing file, a header mask that differs from the current one, or an object that
    /// fails to read leads to SaveLoadProcess.Init(true, false) and a recursive call. That retry
    /// happens only if this call was not already a backup load and backups may be tried.
    /// </summary>
    private static void vLoad() {
        MarshallFile file = null;
        // Both flags are read before any retry, so the Init inside this call does not change this
        // call's own decisions.
        bool bLoadingBackup = SaveLoadProcess.LoadBackup;
        bool bTryBackup = SaveLoadProcess.TryBackup;
        try {
            string szPath = string.Empty;
            string Ext = bLoadingBackup ? SaveLoadProcess.BackupExt : SaveLoadProcess.Ext;
            
            szPath = Application.persistentDataPath + SaveLoadProcess.Path;
            szPath += SaveLoadProcess.Filename + Ext;
            
            file = new MarshallFile(szPath, MarshallFile.StreamType.STREAM_IN, GetKey());
            if(file == null || !file.Valid) {
                UnityEngine.Debug.LogWarning("Could not open save file: " + szPath);
                if(!bLoadingBackup && bTryBackup) {
                    SaveLoadProcess.Init(true, false);
                    vLoad();
                }
                
                return;
            }
            
            string[] szObjectNameList = new string[] { "PersistentData" };
            System.Type[] audObjectTypeList = new System.Type[] { typeof(PersistentData) };
            
            SaveObjectData savedObjectsData = new SaveObjectData();
            int ii = 0;
            List<object> objectsLoaded = new List<object>();
            foreach(string szObjectName in szObjectNameList) {
                GameObject poObject = GameObject.Find(szObjectName);
                System.Type audObjectType = audObjectTypeList[ii];
                
                if(poObject != null && poObject.GetComponent(audObjectType) != null) {
                    objectsLoaded.Add(poObject.GetComponent(audObjectType));
                    savedObjectsData.SavedObjects |= (uint)1 << (ii & 0x1f);
                }
                ++ii;
            }
            
            SaveObjectData loadedData = new SaveObjectData();
            file.Unmarshall(loadedData);

            // A mismatch means the file lists a different set of objects than can be found now, so
            // none of its contents are read.
            if(loadedData.SavedObjects != savedObjectsData.SavedObjects) {
                
                if(!bLoadingBackup && bTryBackup) {
                    SaveLoadProcess.Init(true, false);
                    vLoad();
                }
            }
            else {
                int errors = 0;
                foreach(object objectLoaded in objectsLoaded) {
                    if(!file.Unmarshall(objectLoaded)) {
                        ++errors;
                        
                        UnityEngine.Debug.LogError("ERROR!");
                        
                        // The backup is loaded instead, and its load sets Success.
                        if(!bLoadingBackup && bTryBackup) {
                            SaveLoadProcess.Init(true, false);
                            vLoad();
                            return;
                        }
                    }
                }
                
                // Reached only when the header matched. The mismatch branch does not set Success
                // in this call.
                SaveLoadProcess.Success = (errors == 0);
            }
            
            file.Finish();
        }
        finally {
            if(file != null) {
                file.Destroy();
            }
        }
    }

    /// <summary>
    /// Pausing mutes all audio. On resume, a running game with the HUD active, the intro done, a
    /// living character, the HUD camera on and no tutorial pause is put into the pause menu. Audio
    /// resumes only if no pause menu is showing.
    /// </summary>
    protected void OnApplicationPause(bool pause) {
        AudioManager.vUpdateMusicPlaybackState();
        
        if(pause) {
            AudioListener.pause = true;
        }
        else {
            if (HUD.poGetInstance() && HUD.poGetInstance().gameObject.activeInHierarchy) {
                if (LeVamp.poGetInstance() && LeVamp.bIntroComplete() && LeVamp.poGetHealth() && LeVamp.poGetHealth().bAlive()) {
                    if(LeVamp.bHUDCameraEnabled() && !TutorialManager.bTutorialPaused()) {
                        HUD.poGetInstance().PauseGame();
                    }
                }
            }
            
            if (SessionData.bGetPauseMenuActive()) {
                AudioListener.pause = true;
            } 
            else {
                AudioListener.pause = false;
            }
        }
    }
}
