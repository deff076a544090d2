// Stand-in for NGUI 2.x's UIButtonTween: on a click plays the tweens of a target object, forward or back.
using AnimationOrTween;
using UnityEngine;

public class UIButtonTween : MonoBehaviour
{
	/// <summary>
	/// Object whose UITweeners are played; this object when null.
	/// </summary>
	public GameObject tweenTarget;
	public Direction playDirection = Direction.Forward;
	public EnableCondition ifDisabledOnPlay = EnableCondition.DoNothing;

	void OnClick()
	{
		if (enabled)
		{
			Play(true);
		}
	}

	/// <summary>
	/// Plays the target's tweens (forward = playDirection, or its opposite when bForward is false).
	/// </summary>
	public void Play(bool bForward)
	{
		GameObject poTarget = (tweenTarget != null) ? tweenTarget : gameObject;
		if (!NGUITools.GetActive(poTarget))
		{
			if (ifDisabledOnPlay != EnableCondition.EnableThenPlay)
			{
				return;
			}
			NGUITools.SetActive(poTarget, true);
		}
		if (playDirection == Direction.Reverse)
		{
			bForward = !bForward;
		}
		foreach (UITweener poTween in poTarget.GetComponents<UITweener>())
		{
			poTween.Play(bForward);
		}
	}
}
