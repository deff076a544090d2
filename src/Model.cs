/*
 * Supplies an object's visible model, either by instantiating or by adopting a prefab or the
 * single child of a named scene object, and parents it under this transform. bReady tells waiting
 * scripts when the model is there. A static dictionary maps each transform to its Model. For
 * pooling, vOnPreRecycle parks the model under a Limbo object, and vOnPostSpawn brings it back,
 * restores its offset and sets ready again. OnEnable builds the model only while none exists.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Model : MonoBehaviour
{
    public GameObject m_Model = null;
	public bool m_Instantiate = true;
	public string m_ModelInHierarchy;
	
	private Transform m_Transform = null;
	private Transform m_ModelTransform = null;
	private Vector3 m_OriginalLocalPosition;
	private Quaternion m_OriginalLocalRotation;
	private bool m_Ready = false;
	
	private GameObject [] m_GameObjectsWithAnimation = null;
	
	private static Transform m_LimboTransform = null;
	/// <summary>
	/// Entries are added in Awake and never removed here. The ContainsKey guard means the first
	/// Model on a transform is the one kept.
	/// </summary>
	private static Dictionary<Transform, Model> m_Dictionary = new Dictionary<Transform, Model>();

	public static Model poGetModel( Transform poTransform )
	{
		if ( !poTransform )
		{
			return null;
		}
		
		Model oModel = null;
		if ( m_Dictionary.TryGetValue( poTransform, out oModel ) )
		{
			return oModel;
		}
		
		return null;		
	}
	
	void Awake()
	{
		m_Transform = transform;
		if ( false == m_Dictionary.ContainsKey( m_Transform ) )
		{
			m_Dictionary.Add( m_Transform, this );		
		}
	}
		
	void OnEnable()
	{
		// Unity's object comparison treats a missing or destroyed transform as false. Stopping
		// coroutines first keeps two builds from running at once.
		if ( false == m_ModelTransform )
		{
			StopAllCoroutines();
			StartCoroutine( vInstantiate() );
		}
		else
		{
			m_Ready = true;
		}
	}
	
	void OnDisable()
	{
		// Waiting scripts, such as the one that polls bReady, block again until the model is
		// re-enabled or respawned.
		m_Ready = false;
	}
	
	public bool bReady()
	{
		return m_Ready;
	}
	
	public void vOnPreRecycle()
	{
		m_Ready = false;
		
		if ( !m_LimboTransform )
		{
			// Limbo is found once by its absolute path and cached statically. If it is absent, the
			// model is not moved.
			GameObject oGameObject = GameObject.Find( "/Root_Models/Limbo" );
			if ( oGameObject )
			{
				m_LimboTransform = oGameObject.transform;
			}
		}
		if ( m_LimboTransform && m_ModelTransform )
		{
			m_ModelTransform.parent = m_LimboTransform;
			m_ModelTransform.position = m_LimboTransform.position;
			// Children that were recorded with an Animation stay active but have their animation
			// stopped. Every other child is deactivated.
			for ( int i = m_ModelTransform.childCount - 1; i >= 0; --i )
			{
				GameObject oChild = m_ModelTransform.GetChild( i ).gameObject;
				if ( bHasAnimationComponent( oChild ) )
				{
					Animation oAnimation = oChild.animation;
					if ( oAnimation )
					{
						oAnimation.Stop();
					}				
				}
				else
				{
					oChild.SetActive( false );
				}
			}
		}
	}
	
	private bool bHasAnimationComponent( GameObject poObject )
	{
		// Before the first build the array is null, so every child is treated as having no
		// animation.
		if ( null == m_GameObjectsWithAnimation )
		{
			return false;
		}
		foreach ( GameObject oGameObject in m_GameObjectsWithAnimation )
		{
			if ( oGameObject == poObject )
			{
				return true;
			}
		}
		return false;
	}
	
	public void vOnPostSpawn()
	{
		if ( m_ModelTransform )
		{
			m_ModelTransform.parent = m_Transform;

			// The original local offset is put back in this transform's space, as at the first build.
			Vector3 oNewPosition = m_Transform.TransformPoint( m_OriginalLocalPosition );
			Quaternion oNewRotation = m_Transform.rotation * m_OriginalLocalRotation;
			// The position and rotation are written only when they differ from the computed
			// values.
			if ( m_ModelTransform.position != oNewPosition )
			{
				m_ModelTransform.position = oNewPosition;
			}
			if ( m_ModelTransform.rotation != oNewRotation )
			{
				m_ModelTransform.rotation = oNewRotation;
			}
			// Reactivates every child, including those vOnPreRecycle turned off.
			for ( int i = m_ModelTransform.childCount - 1; i >= 0; --i )
			{
				m_ModelTransform.GetChild( i ).gameObject.SetActive( true );
			}
			m_Ready = true;
		}
	}
	
	private IEnumerator vInstantiate()
	{
        // Retries once per frame until a model instance exists. If neither source ever yields one,
        // the loop keeps going.
        while ( true )
        {
			GameObject poModelInstance = null;
			string szName = null;
			if ( m_Model )
			{
				if ( true == m_Instantiate )
				{
					poModelInstance = Instantiate( m_Model ) as GameObject;
				}
				else
				{
					// With m_Instantiate false, the prefab or scene object itself is reparented
					// under this transform.
					poModelInstance = m_Model;
				}
				szName = m_Model.name;
			}
			else if( 0 < m_ModelInHierarchy.Length )
			{
				GameObject poModelInHierarchy = GameObject.Find( m_ModelInHierarchy );
				if ( poModelInHierarchy )
				{
					Transform poHierarchyTransform = poModelInHierarchy.transform;
					// The named object must have exactly one child. Any other count logs and
					// reports an error and is tried again on the next frame.
					if ( 1 == poHierarchyTransform.childCount )
					{
						poModelInHierarchy = poHierarchyTransform.GetChild( 0 ).gameObject;
						if ( true == m_Instantiate )
						{
							poModelInstance = Instantiate( poModelInHierarchy ) as GameObject;
						}
						else
						{
							poModelInstance = poModelInHierarchy;
						}
						szName = poModelInHierarchy.name;
					}
					else
					{
						Debug.LogError( "Model::Update(): expecting exactly 1 child under '" + m_ModelInHierarchy + "'" );
						FlurryAgent.Instance.onError( "Err", "Model::Update(): expecting exactly 1 child under '" + m_ModelInHierarchy + "'", this.ToString() );
					}
				}
			}
			if ( poModelInstance )
			{
				m_ModelTransform = poModelInstance.transform;
				poModelInstance.name = szName;
				// The local offset is recorded before reparenting and written back afterwards. A
				// prefab at local (0, 1, 0) therefore also sits at (0, 1, 0) under this transform.
				m_OriginalLocalPosition = m_ModelTransform.localPosition;
				m_OriginalLocalRotation = m_ModelTransform.localRotation;
				m_ModelTransform.parent = m_Transform;
				if ( m_ModelTransform.localPosition != m_OriginalLocalPosition )
				{
					m_ModelTransform.localPosition = m_OriginalLocalPosition;
				}
				if ( m_ModelTransform.localRotation != m_OriginalLocalRotation )
				{
					m_ModelTransform.localRotation = m_OriginalLocalRotation;
				}
				poModelInstance.SetActive( true );
				// Collects the Animations under this whole object and samples each one so its pose
				// applies at once. The owning objects are kept for vOnPreRecycle.
				Animation [] aoAnimations = gameObject.GetComponentsInChildren <Animation>();
				if ( null != aoAnimations )
				{
					m_GameObjectsWithAnimation = new GameObject[ aoAnimations.Length ];
					for ( int i = aoAnimations.Length - 1; 0 <= i; --i )
					{
						aoAnimations[ i ].Sample();
						m_GameObjectsWithAnimation[ i ] = aoAnimations[ i ].gameObject;
					}
				}
				m_Ready = true;
				break;
			}
			yield return true;
		}
		yield return true;
	}
}
