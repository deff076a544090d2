/*
 * Keeps a table from scene name to RootManager for additively loaded scenes. A name mapped to null
 * means a load has started but its root has not registered yet. LoadScene starts each load once;
 * the scene's RootManager then registers itself and replaces the placeholder. Later calls enable,
 * disable or destroy the root object by name, and enabling records the scene as CurrentScene when
 * its name matches an EScene value.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class SceneManager : MonoBehaviour {

    /// <summary>
    /// EnableScene parses the names before Max from scene names, case-insensitively, so renaming a
    /// scene breaks the match for it.
    /// </summary>
    public enum EScene
    {
        Gameplay,   // must match scene name
        AAR,        // must match scene name
		MissionCompleteScreen,  // must match scene name
		
        Max,
		
		//Scenes NOT loadable by this manager
		Nil = -1,
    }
    public static EScene CurrentScene { get; private set; } = EScene.Nil;

    private static List<GameObject>              m_LoadedEnvironments = new List<GameObject>();
    private static Dictionary<string, RootManager> m_LoadedScenes = new Dictionary<string, RootManager>();
    private static void Reset() { if(m_LoadedScenes != null) m_LoadedScenes.Clear(); }

    private static SceneManager instance = null;
    private static RootManager m_PrimaryRootManager = null;
    
    private void Awake() { 
        instance = this; 
        // Only the static instance reference is needed; the component does no per-frame work.
        enabled = false;
    }

    public static SceneManager Instance() { return instance; }
    
    /// <summary>
    /// Unity's null check also treats a destroyed root as missing, so such a name reads as still
    /// loading.
    /// </summary>
    public static bool isSceneLoading(string sceneName) { return m_LoadedScenes.ContainsKey(sceneName) && !m_LoadedScenes[sceneName]; }
    public static bool isSceneLoaded(string sceneName) { return GetSceneObject(sceneName) != null; }
    
    public static void LoadScene(string sceneName) {
        // Refuses to load anything once the device check has run and failed.
        if (DeviceManager.genuineTestDone == true && DeviceManager.isGenuine == false) {
            Debug.LogError("Hacked Game Detected!");
            FlurryAgent.Instance.onError("Err", "Hacked Game Detected!", "SceneManager");
            return;
        }
        
        RootManager poRootManager = poGetRootManager(sceneName);
        if (poRootManager) {
            // An already loaded root is enabled again unless it is marked to stay disabled on
            // wake. A load already in progress is not started a second time.
            if(!poRootManager.m_DisableOnAwake) {
                EnableScene(sceneName);
            }
		}
        else if(!isSceneLoading(sceneName)) {
            m_LoadedScenes.Add(sceneName, null);
            Application.LoadLevelAdditiveAsync(sceneName);
        }
    }
    
    public static void vRegisterRootManager(RootManager poRootManager) {
        if(!poRootManager) {
            Debug.LogError("SceneManager::vRegisterRootManager(): null root manager");
            FlurryAgent.Instance.onError("Err", "SceneManager::vRegisterRootManager(): null root manager", "SceneManager");
            return;
        }
        
        // The first root ever registered stays the primary one.
        if(!m_PrimaryRootManager) {
            m_PrimaryRootManager = poRootManager;
        }
        
        // "Root_Gameplay" gives "Gameplay", the name LoadScene was called with.
        string sceneName = szGetSceneNameFromRootObject(poRootManager.gameObject);
        
        if(!m_LoadedScenes.ContainsKey(sceneName)) {
            m_LoadedScenes.Add(sceneName, poRootManager);
        }
        else {
            m_LoadedScenes[sceneName] = poRootManager;
        }
    }
	
    public static RootManager poGetPrimaryRootManager() {
        return m_PrimaryRootManager;
    }

    private static RootManager poGetRootManager(string sceneName) { return m_LoadedScenes.ContainsKey(sceneName) ? m_LoadedScenes[sceneName] : null; }
    private static GameObject GetSceneObject(string sceneName)
    {
        RootManager poRootManager = poGetRootManager(sceneName);
        return poRootManager ? poRootManager.gameObject : null;
    }
    
    public static void DisableScene(string sceneName) {
        GameObject sceneObject = GetSceneObject(sceneName);
        if (sceneObject != null) {
            sceneObject.SetActive(false);
            // Compared case-sensitively, unlike the parse in EnableScene.
            if(CurrentScene.ToString() == sceneName) {
				CurrentScene = EScene.Nil;
			}
        }
        Resources.UnloadUnusedAssets();
    }
    
    public static void EnableScene(string sceneName) {
        GameObject sceneObject = GetSceneObject(sceneName);
        if (sceneObject != null) {
            // Turning the object off and then on re-runs OnDisable and OnEnable in the scene, even
            // when it was already active.
            sceneObject.SetActive(false);
            sceneObject.SetActive(true);
            try {
                // "aar" parses to AAR. A name with no matching enum value sets CurrentScene to
                // Nil.
                CurrentScene = (EScene)Enum.Parse(typeof(EScene), sceneName, true);
            } 
            catch {
                CurrentScene = EScene.Nil;
            }
        }
        Resources.UnloadUnusedAssets();
    }
    
    public static void UnloadScene(string sceneName) {
        GameObject sceneObject = GetSceneObject(sceneName);
        if (sceneObject != null) {
            Destroy(sceneObject);
            // The entry is removed only when a root object exists, so a placeholder for a load in
            // progress stays in place.
            m_LoadedScenes.Remove(sceneName);
        }
        Resources.UnloadUnusedAssets();
    }

    public static string szGetSceneNameFromRootObject(GameObject poObject) {
        // Drops the first five characters without checking that they are the prefix.
        return poObject ? poObject.name.Substring("Root_".Length) : string.Empty;
    }
}
