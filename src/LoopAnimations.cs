/*
 * Sets the object's Animation, if it has one, to loop.
 */
using UnityEngine;

public class LoopAnimations : MonoBehaviour
{
	private void Start()
	{
		Animation animation = base.animation;
		if (animation)
		{
			animation.wrapMode = WrapMode.Loop;
		}
	}

	private void Update()
	{
	}
}
