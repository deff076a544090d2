/*
 * A serializable pair linking a UIFont reference to a target atlas name.
 */
using UnityEngine;

[System.Serializable]
public class ManagedReferenceFont
{
	public UIFont ReferenceFont;
	public string TargetAtlasName = string.Empty;
}
