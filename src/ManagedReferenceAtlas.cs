/*
 * A serializable pair linking a UIAtlas reference to a target atlas name.
 */
using UnityEngine;

[System.Serializable]
public class ManagedReferenceAtlas
{
	public UIAtlas ReferenceAtlas;
	public string  TargetAtlasName = string.Empty;
}
