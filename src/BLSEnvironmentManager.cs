/*
 * Lays HVSEnvironment segments end to end along x and keeps enough of them ahead of the camera.
 * Each frame it removes segments whose right edge falls behind the camera's x plus m_RecycleX,
 * then appends random segments after the last one until the width past that point reaches
 * m_DesiredWidth. A removed segment is parked inactive in a per-name store, and parked copies are
 * reused before a new copy is loaded from Resources. Its state is static, behind one singleton
 * instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BLSEnvironmentManager : MonoBehaviour
{
	public string[]	m_StartupScenes	= new string[1];	//	default for BLS, change for other games :)
	public string[]	m_Scenes		= new string[9];	//	default for BLS, change for other games :)
	public int		m_ChunksToStore	= 1;				//	extras are destroyed to save memory

	public float	m_RecycleX		= -37;
	public float	m_DesiredWidth	= 75;

	static BLSEnvironmentManager		s_poSingleton			= null;
	static Transform					m_Transform				= null;
	static List< HVSEnvironment >		m_EnvironmentOrder		= new List< HVSEnvironment >();
	static float						m_TotalWidth		= 0;
	static Transform					m_CameraTransform		= null;

	/// <summary>
	/// Keys are the scene names given stores in coInitialLoad. A removed segment whose name is
	/// absent here is destroyed rather than parked, and appending such a name throws from the
	/// dictionary indexer.
	/// </summary>
	static Dictionary< string, List< GameObject > >			m_dictStoredSegments		= new Dictionary< string, List< GameObject > >();

	public static BLSEnvironmentManager poGetInstance()
	{
		return s_poSingleton;
	}

	public void vReset()
	{
		// Unregisters back to front so removals don't shift entries not yet visited. The list and
		// width are then zeroed and the startup scenes are laid out again from x = -30.2.
		for (int i = m_EnvironmentOrder.Count - 1; i >= 0; i--)
		{
			vUnregisterEnvironment( m_EnvironmentOrder[ i ] );
		}

		m_EnvironmentOrder.Clear();
		m_TotalWidth = 0;

		foreach ( string szScene in m_StartupScenes )
		{
			poAppendEnvironment( szScene );
		}
	}

	public static void vRegisterEnvironment( HVSEnvironment poEnvironment )
	{
		// Ignores calls made before a manager exists and repeat registrations. A new segment is
		// reparented under the manager and its width is added to the total.
		if ( ! s_poSingleton || ! poEnvironment || m_EnvironmentOrder.Contains( poEnvironment ) )
		{
			return;
		}

		poEnvironment.poGetTransform().parent = m_Transform;
		m_EnvironmentOrder.Add( poEnvironment );
		m_TotalWidth += poEnvironment.m_Width;
	}

	public static void vUnregisterEnvironment( HVSEnvironment poEnvironment )
	{
		if ( ! s_poSingleton || ! poEnvironment )
		{
			return;
		}

		if ( m_EnvironmentOrder.Contains( poEnvironment ) )
		{
			m_TotalWidth -= poEnvironment.m_Width;
			s_poSingleton.vDestroyEnvironment( poEnvironment );			
		}
	}

	public static bool bReady()
	{
		if ( ! s_poSingleton )
		{
			return false;
		}

		// Update does no recycling or appending until the listed widths add up to m_DesiredWidth.
		return m_TotalWidth >= s_poSingleton.m_DesiredWidth;
	}
	public static bool bLoaded  ()
	{
		return bReady();
	}

	void Awake()
	{
		if ( s_poSingleton )
		{
			Destroy( this );
			return;
		}

		// Started before the singleton is set, but the coroutine body first runs within this call,
		// so its append calls must not need the singleton. A reloaded scene stores its segments anew.
		m_dictStoredSegments.Clear();
		StartCoroutine( coInitialLoad () );

		s_poSingleton		= this;
		m_Transform			= transform;

		m_EnvironmentOrder.Clear();
		m_TotalWidth = 0;
		vReset();
	}

	IEnumerator coInitialLoad()
	{
		foreach ( string szScene in m_StartupScenes )
		{
			Debug.Log ( "Initializing instance of " + szScene );

			// Gives the name a store, then appends one copy and at once parks it there, so later
			// appends reuse that copy instead of loading one.
			m_dictStoredSegments.Add( szScene, new List< GameObject >( m_ChunksToStore ) );
			vDestroyEnvironment( poAppendEnvironment( szScene ) );

			yield return new WaitForSeconds( 0.1f );
		}

		foreach ( string szScene in m_Scenes )
		{
			// Startup scenes that are also listed in m_Scenes already have a store, and Add would
			// throw on a duplicate key.
			if ( m_dictStoredSegments.ContainsKey( szScene ) )
			{
				continue;
			}

			Debug.Log ( "Initializing instance of " + szScene );

			m_dictStoredSegments.Add( szScene, new List< GameObject >( m_ChunksToStore ) );
			vDestroyEnvironment( poAppendEnvironment( szScene ) );

			yield return new WaitForSeconds( 0.25f );
		}
	}

	static int nGetSceneIndex( string szScene )
	{
		for ( int nScene = s_poSingleton.m_Scenes.Length - 1; nScene >= 0; nScene-- )
		{
			if ( s_poSingleton.m_Scenes[nScene] == szScene )
			{
				return nScene;
			}
		}

		return -1;
	}

	void Update()
	{
		if ( ! BatsInit.m_bIntroCinemaDone )
		{
			return;
		}
		if ( ! bReady() )
		{
			return;
		}

		m_CameraTransform	= Camera.main.transform;
		float fRecyclePoint	= m_CameraTransform.position.x + m_RecycleX;

		// Runs back to front because vDestroyEnvironment removes entries from this list.
		for ( int nEnvironment = m_EnvironmentOrder.Count - 1; nEnvironment >= 0; nEnvironment -- )
		{
			HVSEnvironment poEnvironment = m_EnvironmentOrder[nEnvironment];

			if ( ! poEnvironment )
			{
				continue;
			}

			bool bEnvironmentInFront = poEnvironment.poGetTransform().position.x + poEnvironment.m_Width > fRecyclePoint;

			if ( ! bEnvironmentInFront )
			{
				vDestroyEnvironment( poEnvironment );
			}

		}

		//	keep appending environments until enough width is in front of the recycle point
		while ( fGetWidthBeyondRecyclePoint() < m_DesiredWidth )
		{
			// A prefab without HVSEnvironment gives null, and stopping here keeps the loop from
			// spinning.
			if ( ! poAppendEnvironment() )
			{
				break;
			}
		}
	}

	float fGetWidthBeyondRecyclePoint()
	{
		if ( m_EnvironmentOrder.Count <= 0 )
		{
			return 0;
		}

		m_CameraTransform						= Camera.main.transform;

		float fRecyclePoint						= m_CameraTransform.position.x + m_RecycleX;
		// Treats the segments as contiguous from the first one. Example: a first segment at x =
		// -30 and a camera at 10 with m_RecycleX = -37 give a recycle point of -27, so 3 units lie
		// behind it and a total of 75 leaves 72 beyond.
		float fWidthOfSegmentPastRecyclePoint	= m_TotalWidth - ( fRecyclePoint - m_EnvironmentOrder[ 0 ].poGetTransform().position.x );

		return fWidthOfSegmentPastRecyclePoint;
	}

	void vDestroyEnvironment( HVSEnvironment poEnvironment )
	{
		if( ! poEnvironment )
		{
			return;
		}

		// Strips the instantiation suffix so the name matches its store key.
		if ( poEnvironment.name.Contains ( "(Clone)" ) )
		{
			poEnvironment.name = poEnvironment.name.Remove( poEnvironment.name.Length - "(Clone)".Length );
		}

		poEnvironment.vOnPreRecycle();

		m_TotalWidth -= poEnvironment.m_Width;
		m_EnvironmentOrder.Remove( poEnvironment );

		if ( ! m_dictStoredSegments.ContainsKey( poEnvironment.name ) )
		{
			Destroy ( poEnvironment.gameObject );
			return;
		}

		if ( m_dictStoredSegments[ poEnvironment.name].Count >= m_ChunksToStore )
		{
			Destroy ( poEnvironment.gameObject );
		}
		else
		{
			m_dictStoredSegments[ poEnvironment.name ].Add( poEnvironment.gameObject );

			poEnvironment.gameObject.SetActive( false );
		}
	}

	HVSEnvironment poAppendEnvironment()
	{
		bool bFoundOne	= false;
		int nAttempts	= 0;
		int	nToLoad		= -1;

		do {
			nAttempts++;
			// Example: with 9 stores and 9 scenes the index runs from 0 to 8, and the Min keeps it
			// inside m_Scenes when there are more stores than scenes. Up to 10 picks look for a
			// name with a parked copy; if none is found, the last pick is loaded fresh.
			nToLoad		= Mathf.Min ( UnityEngine.Random.Range ( 0, m_dictStoredSegments.Count ), m_Scenes.Length - 1 );
			bFoundOne	= m_dictStoredSegments[ m_Scenes[ nToLoad ] ].Count > 0;
		} while( !bFoundOne && nAttempts < 10 );

		return poAppendEnvironment( m_Scenes[ nToLoad ] );
	}

	HVSEnvironment poAppendEnvironment( string p_strEnvironment )
	{
		HVSEnvironment	poEnvironmentData	= null;
		UnityEngine.Object resource		= null;
		GameObject		poSegmentObject		= null;

		if ( m_dictStoredSegments[ p_strEnvironment].Count > 0 )
		{
			poSegmentObject = m_dictStoredSegments[p_strEnvironment][0];
			m_dictStoredSegments[ p_strEnvironment ].RemoveAt(0);
		}

		if ( poSegmentObject == null )
		{
			resource = Resources.Load( p_strEnvironment );

			poSegmentObject			= GameObject.Instantiate( resource ) as GameObject;
			poSegmentObject.name	= p_strEnvironment;

			UnityEngine.Object.DestroyObject( resource );
			resource				= null;
		}

		poEnvironmentData			= poSegmentObject.GetComponent<HVSEnvironment>();
		poSegmentObject.transform.parent			= m_Transform;

		if ( poEnvironmentData == null )
		{
			return null;
		}

		m_EnvironmentOrder.Add( poEnvironmentData );
		poEnvironmentData.vOnPostSpawn();

		m_TotalWidth += poEnvironmentData.m_Width;

		Vector3 vecPos				= Vector3.zero;
		// The new segment was just added, so the previous one sits at Count - 2 and the new one
		// starts at that segment's x plus its width.
		int		nIndex				= m_EnvironmentOrder.Count;

		if ( nIndex >= 2 )
		{
			HVSEnvironment poPreviousData	= m_EnvironmentOrder[ nIndex - 2 ];
			vecPos							= poPreviousData.poGetTransform().position;
			vecPos.x						+= poPreviousData.m_Width;
		}
		else
		{
			m_CameraTransform		= Camera.main.transform;
			vecPos.x				= -30.2f;
		}

		Transform	poTransform					= poEnvironmentData.poGetTransform();
		poTransform.position					= vecPos;

		poEnvironmentData.gameObject.SetActive( true );

		return poEnvironmentData;
	}
}
