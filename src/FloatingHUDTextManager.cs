using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps a pool of HUD text objects under this object and points one of them at a world target on
/// request.
/// </summary>
public class FloatingHUDTextManager : MonoBehaviour
{
	static FloatingHUDTextManager instance;

	public GameObject prefab;
	public int m_MaxHUDText = 1;
	
	/// <summary>
	/// Kept by this instance, so pooled objects made by an earlier enable stay in the pool and are
	/// not created again, and a new instance makes its own.
	/// </summary>
	Dictionary<int, GameObject> m_HUDText = new Dictionary<int, GameObject>();

	void Awake()
	{
		instance = this;
	}
	
	void OnEnable()
	{
		for ( int i = 0; i < m_MaxHUDText; ++i )
		{
			if ( !m_HUDText.ContainsKey( i ) )
			{
				m_HUDText[ i ] = NGUITools.AddChild( gameObject, prefab );
			}
		}
	}
	
	/// <summary>
	/// Does nothing until an instance has run Awake. Any follow targets already on the pooled
	/// object are removed first, so the text tracks only oWhere.
	/// </summary>
	public static void vAddText( Transform oWhere, object oWhat, Color oColor, float fDuration )
	{
		if( instance )
		{
			GameObject oHUDText;
			UIFollowTarget[] aoTargets;
			
			HUDText oHUDWidget = null;
			
			bool bAdded = false;
			// bAdded becomes true after the first pass, so at most one pooled entry gets the text.
			for(int i = 0; !bAdded && i < instance.m_MaxHUDText; bAdded = true, ++i)
			{
				oHUDText = instance.m_HUDText[i];
				oHUDWidget = oHUDText.GetComponentInChildren<HUDText>();

				aoTargets = oHUDText.GetComponents<UIFollowTarget>();
				
				foreach(UIFollowTarget oOldFollow in aoTargets)
				{
					Destroy(oOldFollow);
				}
			
				oHUDText.AddComponent<UIFollowTarget>().target = oWhere;
				
				oHUDWidget.Add( oWhat, oColor, fDuration );
			}
		}	
	}

} // end FloatingHUDTextManager class
