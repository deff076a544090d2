// Stand-in for NGUI 2.x's UIButtonTween: on a click (or press) plays the tweens of a target object, forward or back.
using AnimationOrTween;
using UnityEngine;

public class UIButtonTween : MonoBehaviour
{
	/// <summary>
	/// Object whose UITweeners are played; this object when null.
	/// </summary>
	public GameObject tweenTarget;
	/// <summary>
	/// Only the tweeners with this tweenGroup are played.
	/// </summary>
	public int tweenGroup = 0;
	public Trigger trigger = Trigger.OnClick;
	public Direction playDirection = Direction.Forward;
	public bool resetOnPlay = false;
	public EnableCondition ifDisabledOnPlay = EnableCondition.DoNothing;
	/// <summary>
	/// Deactivates the target once its tweens have all finished in that direction.
	/// </summary>
	public DisableCondition disableWhenFinished = DisableCondition.DoNotDisable;
	public bool includeChildren = false;
	public GameObject eventReceiver;
	public string callWhenFinished;

	UITweener[] m_apoTweens;

	void OnClick()
	{
		if (enabled && trigger == Trigger.OnClick)
		{
			Play(true);
		}
	}

	void OnPress(bool bIsPressed)
	{
		if (!enabled)
		{
			return;
		}
		if (trigger == Trigger.OnPress)
		{
			Play(bIsPressed);
		}
		else if ((trigger == Trigger.OnPressTrue && bIsPressed) || (trigger == Trigger.OnPressFalse && !bIsPressed))
		{
			Play(true);
		}
	}

	GameObject poGetTarget()
	{
		return (tweenTarget != null) ? tweenTarget : gameObject;
	}

	void Update()
	{
		if (disableWhenFinished == DisableCondition.DoNotDisable || m_apoTweens == null)
		{
			return;
		}
		bool bFinished = true;
		bool bProperDirection = true;
		for (int i = 0; i < m_apoTweens.Length; ++i)
		{
			UITweener poTween = m_apoTweens[i];
			if (poTween == null || poTween.tweenGroup != tweenGroup)
			{
				continue;
			}
			if (poTween.enabled)
			{
				bFinished = false;
				break;
			}
			if ((int)poTween.direction != (int)disableWhenFinished)
			{
				bProperDirection = false;
			}
		}
		if (bFinished)
		{
			if (bProperDirection)
			{
				NGUITools.SetActive(poGetTarget(), false);
			}
			m_apoTweens = null;
		}
	}

	/// <summary>
	/// Plays the target's tweens (forward = playDirection, or its opposite when bForward is false; Toggle flips each).
	/// </summary>
	public void Play(bool bForward)
	{
		GameObject poTarget = poGetTarget();
		if (!NGUITools.GetActive(poTarget))
		{
			if (ifDisabledOnPlay != EnableCondition.EnableThenPlay)
			{
				return;
			}
			NGUITools.SetActive(poTarget, true);
		}

		m_apoTweens = includeChildren ? poTarget.GetComponentsInChildren<UITweener>(true) : poTarget.GetComponents<UITweener>();
		if (m_apoTweens.Length == 0)
		{
			if (disableWhenFinished != DisableCondition.DoNotDisable)
			{
				NGUITools.SetActive(poTarget, false);
			}
			return;
		}

		if (playDirection == Direction.Reverse)
		{
			bForward = !bForward;
		}
		for (int i = 0; i < m_apoTweens.Length; ++i)
		{
			UITweener poTween = m_apoTweens[i];
			if (poTween.tweenGroup != tweenGroup)
			{
				continue;
			}
			if (playDirection == Direction.Toggle)
			{
				poTween.Toggle();
			}
			else
			{
				poTween.Play(bForward);
			}
			if (resetOnPlay)
			{
				poTween.Reset();
			}
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
			{
				poTween.eventReceiver = eventReceiver;
				poTween.callWhenFinished = callWhenFinished;
			}
		}
	}
}
