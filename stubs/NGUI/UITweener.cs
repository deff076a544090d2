// Stand-in for NGUI 2.x's UITweener: base of the tweens; advances a 0..1 factor each Update and calls OnUpdate.
using AnimationOrTween;
using UnityEngine;

public abstract class UITweener : IgnoreTimeScale
{
	public enum Method
	{
		Linear,
		EaseIn,
		EaseOut,
		EaseInOut,
	}

	public enum Style
	{
		Once,
		Loop,
		PingPong,
	}

	/// <summary>
	/// The tweener whose finished notification is being sent (null otherwise).
	/// </summary>
	public static UITweener current;

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public float delay = 0f;
	public float duration = 1f;
	public int tweenGroup = 0;
	public bool ignoreTimeScale = true;
	public GameObject eventReceiver;
	public string callWhenFinished;

	float m_fDuration = 0f;
	float m_fAmountPerDelta = 1f;
	float m_fFactor = 0f;
	float m_fDelayLeft = 0f;
	bool m_bStarted = false;

	/// <summary>
	/// Change of the factor per second: 1/duration, negative while playing in reverse.
	/// </summary>
	public float amountPerDelta
	{
		get
		{
			if (m_fDuration != duration)
			{
				m_fDuration = duration;
				m_fAmountPerDelta = Mathf.Abs((duration > 0f) ? 1f / duration : 1000f) * Mathf.Sign(m_fAmountPerDelta);
			}
			return m_fAmountPerDelta;
		}
	}

	public float factor
	{
		get { return m_fFactor; }
	}

	public Direction direction
	{
		get { return (amountPerDelta < 0f) ? Direction.Reverse : Direction.Forward; }
	}

	void Update()
	{
		float fDelta = ignoreTimeScale ? UpdateRealTimeDelta() : Time.deltaTime;
		if (!m_bStarted)
		{
			m_bStarted = true;
			m_fDelayLeft = delay;
		}
		if (m_fDelayLeft > 0f)
		{
			m_fDelayLeft -= fDelta;
			return;
		}

		m_fFactor += amountPerDelta * fDelta;

		if (style == Style.Loop)
		{
			if (m_fFactor > 1f)
			{
				m_fFactor -= Mathf.Floor(m_fFactor);
			}
		}
		else if (style == Style.PingPong)
		{
			if (m_fFactor > 1f)
			{
				m_fFactor = 1f - (m_fFactor - Mathf.Floor(m_fFactor));
				m_fAmountPerDelta = -m_fAmountPerDelta;
			}
			else if (m_fFactor < 0f)
			{
				m_fFactor = -m_fFactor;
				m_fFactor -= Mathf.Floor(m_fFactor);
				m_fAmountPerDelta = -m_fAmountPerDelta;
			}
		}

		if (style == Style.Once && (m_fFactor > 1f || m_fFactor < 0f))
		{
			m_fFactor = Mathf.Clamp01(m_fFactor);
			Sample(m_fFactor, true);
			// Disabled before notifying, so a receiver may play it again.
			enabled = false;
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
			{
				current = this;
				eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
				current = null;
			}
		}
		else
		{
			Sample(m_fFactor, false);
		}
	}

	void OnDisable()
	{
		m_bStarted = false;
	}

	/// <summary>
	/// Applies the tween at the given factor (0 = from, 1 = to), through the easing method.
	/// </summary>
	public void Sample(float fFactor, bool bIsFinished)
	{
		float fValue = Mathf.Clamp01(fFactor);
		if (method == Method.EaseIn)
		{
			fValue = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - fValue));
		}
		else if (method == Method.EaseOut)
		{
			fValue = Mathf.Sin(0.5f * Mathf.PI * fValue);
		}
		else if (method == Method.EaseInOut)
		{
			float fPi2 = Mathf.PI * 2f;
			fValue = fValue - Mathf.Sin(fValue * fPi2) / fPi2;
		}
		OnUpdate(fValue, bIsFinished);
	}

	/// <summary>
	/// Plays forward (factor towards 1) or in reverse (towards 0) from where it is.
	/// </summary>
	public void Play(bool bForward)
	{
		m_fAmountPerDelta = Mathf.Abs(amountPerDelta);
		if (!bForward)
		{
			m_fAmountPerDelta = -m_fAmountPerDelta;
		}
		enabled = true;
	}

	/// <summary>
	/// Back to the start of the current direction (factor 0 forward, 1 in reverse), sampled at once.
	/// </summary>
	public void Reset()
	{
		m_bStarted = false;
		m_fFactor = (amountPerDelta < 0f) ? 1f : 0f;
		Sample(m_fFactor, false);
	}

	public void Toggle()
	{
		if (m_fFactor > 0f)
		{
			m_fAmountPerDelta = -Mathf.Abs(amountPerDelta);
		}
		else
		{
			m_fAmountPerDelta = Mathf.Abs(amountPerDelta);
		}
		enabled = true;
	}

	protected abstract void OnUpdate(float fFactor, bool bIsFinished);

	/// <summary>
	/// Finds or adds a T on the object and starts it forward from factor 0 over the duration, once.
	/// </summary>
	public static T Begin<T>(GameObject poGo, float fDuration) where T : UITweener
	{
		T poComp = poGo.GetComponent<T>();
		if (poComp == null)
		{
			poComp = poGo.AddComponent<T>();
		}
		poComp.m_bStarted = false;
		poComp.duration = fDuration;
		poComp.m_fFactor = 0f;
		poComp.m_fAmountPerDelta = Mathf.Abs(poComp.amountPerDelta);
		poComp.style = Style.Once;
		poComp.enabled = true;
		return poComp;
	}
}
