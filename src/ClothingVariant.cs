/*
 * Shows or hides parts of a bound GameObject to switch one clothing variant on or off.
 * vSetGameObject must be called first: until an object is bound, vInit returns without marking
 * itself done, so vActivate and vDeactivate do nothing and retry lookup on the next call. On first
 * use, each listed object is matched by name to an object found under the bound transform, and the
 * matches are cached. Activate then hides the disable list and shows the enable list; deactivate
 * does the reverse.
 */
using UnityEngine;

[System.Serializable]
public class ClothingVariant
{
	public string m_Variant;
	public UnityEngine.Object[] m_PartsToDisable;
	public UnityEngine.Object[] m_PartsToEnable;
	private GameObject m_GameObject;
	private GameObject[] m_MyDisableChildren;
	private GameObject[] m_MyEnableChildren;
	/// <summary>
	/// Set only once an object is bound, so lookup runs a single time after that; later edits to
	/// the part lists or a new bound object are not picked up.
	/// </summary>
	private bool m_Initialized;
	
	public void vSetGameObject( GameObject poGameObject )
	{
		m_GameObject = poGameObject;
	}
	
	private void vInit()
	{	
		if( !m_GameObject )
		{
			return;
		}
		
		m_Initialized = true;
		Transform oThis = m_GameObject.transform;
		Transform poMyChild;
		int nLength, k;
		
		nLength = m_PartsToDisable.Length;
		if( nLength > 0 )
		{
			m_MyDisableChildren = new GameObject[nLength];
			for( k = 0; k < nLength; k++ )
			{
				// The listed object only supplies a name; blank entries and names with no match
				// leave that slot null, and vEnableParts skips null slots.
				if( !m_PartsToDisable[k] ) continue;
				poMyChild = oThis.FindChild( m_PartsToDisable[k].name );
				if( poMyChild )
				{
					m_MyDisableChildren[k] = poMyChild.gameObject;
				}
			}
		}
		nLength = m_PartsToEnable.Length;
		if( nLength > 0 )
		{
			m_MyEnableChildren = new GameObject[nLength];
			for( k = 0; k < nLength; k++ )
			{
				if( !m_PartsToEnable[k] ) continue;
				poMyChild = oThis.FindChild( m_PartsToEnable[k].name );
				if( poMyChild )
				{
					m_MyEnableChildren[k] = poMyChild.gameObject;
				}
			}
		}
	}
	
	public void vActivate()
	{
		if( !m_Initialized )
		{
			vInit();
		}
		
		// Hiding first and showing second means a part named in both lists ends up shown here and
		// hidden in vDeactivate.
		vEnableParts( m_MyDisableChildren, false );
		vEnableParts( m_MyEnableChildren, true );
	}
	
	public void vDeactivate()
	{
		if( !m_Initialized )
		{
			vInit();
		}
		
		vEnableParts( m_MyEnableChildren, false );
		vEnableParts( m_MyDisableChildren, true );
	}
	
	public void vEnableParts( GameObject[] paoObjects, bool bEnable )
	{
		if( paoObjects == null )
		{
			return;
		}
		
		foreach( GameObject oObject in paoObjects )
		{
			if( oObject )
			{
				oObject.SetActive( bEnable );
			}
		}
	}
	
	public override string ToString()
	{
		return m_Variant;
	}
}
