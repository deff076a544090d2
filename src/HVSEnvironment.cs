/*
 * A level segment of width m_Width that registers itself with BLSEnvironmentManager once the
 * manager exists and SceneManager reports the Models scene loaded, and that unregisters itself
 * when destroyed.
 */
using UnityEngine;
using System.Collections;

public class HVSEnvironment : MonoBehaviour
{
	public float	m_Width;
	public bool		m_UnloadAfterUse;

	Transform		m_Transform				= null;
	Transform		m_RootTransform			= null;
	string			m_RootName				= "";
	Transform		m_OriginalParent		= null;

	public Transform poGetTransform ()
	{
		return m_Transform;
	}
	public Transform poGetRootTransform()
	{
		return m_RootTransform;
	}

	void Awake ()
	{
		m_Transform			= transform;
		m_RootTransform		= m_Transform.root;
		m_RootName			= m_RootTransform.name;
		// The root name and the original parent are kept so that vUnloadScene can hand the segment
		// back to its scene and unload that scene by name.
		m_OriginalParent	= m_Transform.parent;

		StartCoroutine( vRegister() );
	}

	public void vOnPreRecycle()
	{
	}
	public void vOnPostSpawn()
	{
	}

	IEnumerator vRegister()
	{
		while ( ! BLSEnvironmentManager.poGetInstance() )
		{
			yield return true;
		}

		while( ! SceneManager.isSceneLoaded( "Models" ) )
		{
			yield return true;
		}

		yield return true;

		BLSEnvironmentManager.vRegisterEnvironment( this );

		yield return true;
	}

	public void vUnloadScene()
	{
		m_Transform.parent	= m_OriginalParent;
		SceneManager.UnloadScene( m_RootName );
	}

	void OnDestroy()
	{
		BLSEnvironmentManager.vUnregisterEnvironment( this );
	}
}
