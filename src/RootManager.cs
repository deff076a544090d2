/*
 * Registers each scene root with SceneManager and loads its listed scenes if they are not already
 * loaded. The root named Root_Startup marks that the startup scene exists and keeps
 * /PersistentObjects across loads. A non-primary root with m_DisableOnAwake deactivates itself
 * after m_DisableAfterFrames frames, and disabling a root disables its listed loaded scenes.
 */
using System;
using System.Collections;
using UnityEngine;

public class RootManager : MonoBehaviour
{
	private static bool m_StartupSceneExists;

	public bool m_DisableOnAwake;

	public int m_DisableAfterFrames;

	public string[] m_ScenesToLoadOnStartup;

	public string[] m_ScenesToDisableOnDisable;

	static RootManager()
	{
		RootManager.m_StartupSceneExists = false;
	}

	private void MarkAsDontDestroyOnLoad(string strName)
	{
		GameObject poObject = GameObject.Find(strName);
		if (poObject != null)
		{
			UnityEngine.Object.DontDestroyOnLoad(poObject);
		}
	}

	public static bool bStartupExists()
	{
		return RootManager.m_StartupSceneExists;
	}

	private void Awake()
	{
		SceneManager.vRegisterRootManager(this);
		if (this.name == "Root_Startup")
		{
			RootManager.m_StartupSceneExists = true;
			this.MarkAsDontDestroyOnLoad("/PersistentObjects");
		}
		else if (this != SceneManager.poGetPrimaryRootManager())
		{
		}
		for (int i = 0; i < this.m_ScenesToLoadOnStartup.Length; i++)
		{
			string szScene = this.m_ScenesToLoadOnStartup[i];
			if (!SceneManager.isSceneLoaded(szScene))
			{
				SceneManager.LoadScene(szScene);
			}
		}
		if (this.m_DisableOnAwake && this != SceneManager.poGetPrimaryRootManager())
		{
			base.StartCoroutine(this.vDisableAfterFrames());
		}
		else
		{
			this.vDone();
		}
	}

	private IEnumerator vDisableAfterFrames()
	{
		int nFramesRemaining = this.m_DisableAfterFrames;
		// Post-decrement: a value of 3 waits three frames, and 0 or less deactivates without
		// waiting.
		while (nFramesRemaining-- > 0)
		{
			yield return true;
		}
		base.gameObject.SetActive(false);
		this.vDone();
		yield break;
	}

	private void vDone()
	{
		if (this.m_ScenesToDisableOnDisable.Length <= 0)
		{
			// The component stays enabled while it has scenes to disable, so OnDisable still runs
			// when its object is deactivated.
			base.enabled = false;
		}
	}

	private void OnDisable()
	{
		for (int i = 0; i < this.m_ScenesToDisableOnDisable.Length; i++)
		{
			string szScene = this.m_ScenesToDisableOnDisable[i];
			if (SceneManager.isSceneLoaded(szScene))
			{
				SceneManager.DisableScene(szScene);
			}
		}
	}
}
