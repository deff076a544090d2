// Stand-in for NGUI 2.x's UITweener: base of the tweens; advances a 0..1 factor each Update and calls OnUpdate.
using AnimationOrTween;
using UnityEngine;

public abstract class UITweener : IgnoreTimeScale
{
	public float duration = 1f;
	public GameObject eventReceiver;
	public string callWhenFinished;

	float m_fDuration = 0f;
	float m_fAmountPerDelta = 1f;
	float m_fFactor = 0f;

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
		m_fFactor += amountPerDelta * UpdateRealTimeDelta();
		if (m_fFactor > 1f || m_fFactor < 0f)
		{
			m_fFactor = Mathf.Clamp01(m_fFactor);
			Sample(m_fFactor, true);
			// Disabled before notifying, so a receiver may play it again.
			enabled = false;
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
			{
				eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
			}
		}
		else
		{
			Sample(m_fFactor, false);
		}
	}

	/// <summary>
	/// Applies the tween at the given factor (0 = from, 1 = to), linearly.
	/// </summary>
	public void Sample(float fFactor, bool bIsFinished)
	{
		OnUpdate(Mathf.Clamp01(fFactor), bIsFinished);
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
		m_fFactor = (amountPerDelta < 0f) ? 1f : 0f;
		Sample(m_fFactor, false);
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
		poComp.duration = fDuration;
		poComp.m_fFactor = 0f;
		poComp.m_fAmountPerDelta = Mathf.Abs(poComp.amountPerDelta);
		poComp.enabled = true;
		return poComp;
	}
}
