/*
 * Applies a set of ColorSwap entries to a bound GameObject and reverts them, one named color
 * variant at a time. vSetGameObject must be called before vActivate or vDeactivate; until then
 * vInit retries without marking itself done. Activation calls each swap's vActivate, and
 * deactivation calls its vRestore.
 */
using UnityEngine;

[System.Serializable]
public class ColorVariant
{
	public string m_Variant;
	public ColorSwap[] m_ColorSwap;
	private GameObject m_GameObject;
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

		if( m_ColorSwap != null )
		{
			foreach( ColorSwap oColorSwap in m_ColorSwap )
			{
				oColorSwap.vInit( m_GameObject );
				// Each swap's color is forced fully opaque after that swap's own vInit, whatever
				// alpha was set in the Inspector.
				oColorSwap.m_Color.a = 1f;
			}
		}
	}
	
	public void vActivate()
	{
		if( !m_Initialized )
		{
			vInit();
		}
		
		if( m_ColorSwap != null )
		{
			foreach( ColorSwap oColorSwap in m_ColorSwap )
			{
				oColorSwap.vActivate();
			}
		}
	}
	
	public void vDeactivate()
	{
		if( !m_Initialized )
		{
			vInit();
		}
		
		if( m_ColorSwap != null )
		{
			foreach( ColorSwap oColorSwap in m_ColorSwap )
			{
				oColorSwap.vRestore();
			}
		}
	}
	
	/// <summary>
	/// Sets the active state of every non-null object in the array; a null array does nothing.
	/// </summary>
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
