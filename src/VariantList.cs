/*
 * Variant describes an alternative look: parts to hide, parts to show, material swaps and color
 * swaps, all applied to one bound GameObject. VariantList holds the named variants. poGetVariant
 * finds a variant by name, binds it to the list's object or to a named child, and returns it. Each
 * Variant resolves its parts lazily on the first vActivate or vDeactivate, by finding children
 * that share the referenced objects' names.
 */
using UnityEngine;

[System.Serializable]
public class Variant
{
    public string m_Variant = null;
	/// <summary>
	/// These references supply only names. Each is matched to a direct child of the bound object.
	/// </summary>
	public Object [] m_PartsToDisable = null;
	public Object [] m_PartsToEnable = null;
	public MaterialSwap[] m_MaterialSwap = null;
	public ColorSwap[] m_ColorSwap = null;
	
	private GameObject m_GameObject = null;
	private GameObject [] m_MyDisableChildren  = null;
	private GameObject [] m_MyEnableChildren  = null;
	
	/// <summary>
	/// Set only when a bound object exists, so vInit is tried again on the next call until
	/// vSetGameObject has been called.
	/// </summary>
	private bool m_Initialized = false;

	public void vSetGameObject( GameObject poGameObject )
	{
		m_GameObject = poGameObject;
	}
	
	private void vInit()
	{
		if ( !m_GameObject )
		{
			return;
		}
		
		m_Initialized = true;

		Transform oTransform = m_GameObject.transform;
		
		int nChildren = m_PartsToDisable.Length;
		if ( 0 < nChildren )
		{
			// The array is sized to the parts list. A slot stays null when its reference is empty
			// or no child matches, and vEnableParts skips null slots.
			m_MyDisableChildren = new GameObject [ nChildren ];
			for ( int i = 0; i < nChildren; ++i )
			{
				if ( !m_PartsToDisable[ i ] )
				{
					continue;
				}
				
				Transform oChild = oTransform.FindChild( m_PartsToDisable[ i ].name );
				if ( oChild )
				{
					m_MyDisableChildren[ i ] = oChild.gameObject;
				}
			}
		}

		nChildren = m_PartsToEnable.Length;
		if ( 0 < nChildren )
		{
			m_MyEnableChildren = new GameObject [ nChildren ];
			for ( int i = 0; i < nChildren; ++i )
			{
				if ( !m_PartsToEnable[ i ] )
				{
					continue;
				}
				
				Transform oChild = oTransform.FindChild( m_PartsToEnable[ i ].name );
				if ( oChild )
				{
					m_MyEnableChildren[ i ] = oChild.gameObject;
				}
			}
		}
		
		if ( null != m_MaterialSwap )
		{
			foreach ( MaterialSwap oMaterialSwap in m_MaterialSwap )
			{
				oMaterialSwap.vInit( m_GameObject );
			}
		}
		if ( null != m_ColorSwap )
		{
			foreach ( ColorSwap oColorSwap in m_ColorSwap )
			{
				oColorSwap.vInit( m_GameObject );
			}
		}
	}
	
	public void vActivate()
	{
		if ( !m_Initialized )
		{
			vInit();
		}
		
		// Disabling runs before enabling, so a part listed in both arrays ends up enabled.
		vEnableParts( m_MyDisableChildren, false );
		vEnableParts( m_MyEnableChildren, true );
		
		if ( null != m_MaterialSwap )
		{
			foreach ( MaterialSwap oMaterialSwap in m_MaterialSwap )
			{
				oMaterialSwap.vActivate();
			}
		}
		if ( null != m_ColorSwap )
		{
			foreach ( ColorSwap oColorSwap in m_ColorSwap )
			{
				oColorSwap.vActivate();
			}
		}
	}
	
	public void vDeactivate()
	{
		if ( !m_Initialized )
		{
			vInit();
		}
		
		// Reverses vActivate: the enable list is turned off, the disable list is turned back on,
		// and the swaps are restored.
		vEnableParts( m_MyEnableChildren, false );
		vEnableParts( m_MyDisableChildren, true );
		
		foreach ( MaterialSwap oMaterialSwap in m_MaterialSwap )
		{
			oMaterialSwap.vRestore();
		}
		
		foreach ( ColorSwap oColorSwap in m_ColorSwap )
		{
			oColorSwap.vRestore();
		}
	}
	
	public void vEnableParts( GameObject [] paoObjects, bool bEnable )
	{
		if ( null == paoObjects )
		{
			return;
		}
		
		foreach ( GameObject oGameObject in paoObjects )
		{
			if ( oGameObject )
			{
				oGameObject.SetActive( bEnable );
			}
		}
	}
}

public class VariantList : MonoBehaviour
{
    public string m_Object;
    public Variant[] m_Variants = null;

    private void Awake()
    {
        // The component switches itself off at Awake and works only as data reached through
        // poGetVariant.
        enabled = false;
    }

    public static Variant poGetVariant( GameObject poGameObject, string szName )
    {
        if ( !poGameObject )
        {
            return null;
        }
		VariantList oVariantList = poGameObject.GetComponent<VariantList>();
		if ( !oVariantList )
		{
			return null;
		}
		// The first variant whose name matches is returned. An empty m_Object binds the list's own
		// object. A named child that is missing returns null.
		foreach ( Variant oVariant in oVariantList.m_Variants )
		{
			if ( oVariant.m_Variant == szName )
			{
				GameObject oObject = oVariantList.gameObject;
				if ( 0 < oVariantList.m_Object.Length )
				{
					Transform oTransform = oVariantList.gameObject.transform.FindChild( oVariantList.m_Object );
					if ( !oTransform )
					{
						return null;
					}
					oObject = oTransform.gameObject;
				}
				
				// Rebinding happens on every lookup. A variant that is already initialized keeps
				// the children it resolved earlier, because vInit runs only once.
				oVariant.vSetGameObject( oObject );
				return oVariant;
			}
		}
		return null;
    }
}
