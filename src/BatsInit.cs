/*
 * Routes startup once PersistentData has loaded. The first run loads the intro cinema scene and
 * marks it seen, while later runs load the front end and set m_bIntroCinemaDone, which
 * BLSEnvironmentManager.Update waits on. The Init scene is then unloaded.
 */
using System.Collections;
using UnityEngine;

public class BatsInit : MonoBehaviour
{
	public string m_IntroCinemaSceneName;
	public string m_FrontEndSceneName;

	public static bool m_bInitialVideoStarted = false;

	public static bool m_bIntroCinemaDone = true;

	void Awake ()
	{
		m_bIntroCinemaDone = false;
	}

	void OnEnable()
	{
		if( m_IntroCinemaSceneName.Length > 0)
		{
			StartCoroutine(vGetReady());
		}
	}
	
	IEnumerator vGetReady()
	{
		while( ! PersistentData.isLoaded )
		{
			yield return true;
		}

		// has the cinema been shown?
		if ( ! PersistentData.bHasSeenIntroCinema)
		{
			m_bInitialVideoStarted = true;
			SceneManager.LoadScene(m_IntroCinemaSceneName);
			PersistentData.bHasSeenIntroCinema = true;
		}
		else
		{
			//* Load content
			SceneManager.LoadScene(m_FrontEndSceneName);	
			m_bIntroCinemaDone = true;			
		}
		SceneManager.UnloadScene("Init");
	}
}
