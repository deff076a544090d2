/*
 * Each time the object is enabled, shows DefaultImageName on a sliced sprite, using the sprite on
 * this same object when none is assigned.
 */
using UnityEngine;

public class ButtonImageSwitcher : MonoBehaviour
{
	public UISlicedSprite SpriteToChange;
	public string DefaultImageName = string.Empty;
	public string KindleImageName = string.Empty;

	// Use this for initialization
	void OnEnable()
	{
		if (SpriteToChange == null)
		{
			SpriteToChange = this.GetComponent<UISlicedSprite>();
		}

		// Skips silently when no sprite was assigned or found on this object.
		if (SpriteToChange)
		{
			SpriteToChange.spriteName = DefaultImageName;
			SpriteToChange.MarkAsChanged();
		}
	}
}
