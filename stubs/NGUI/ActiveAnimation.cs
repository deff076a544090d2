// Stand-in for NGUI 2.x's ActiveAnimation: plays an Animation's clip forward or back in real time and reports when it ends.
using AnimationOrTween;
using UnityEngine;

public class ActiveAnimation : IgnoreTimeScale
{
	/// <summary>
	/// Receives callWhenFinished (no argument) when the clip reaches its end in the played direction.
	/// </summary>
	public GameObject eventReceiver;
	public string callWhenFinished;

	Animation m_poAnim;
	Direction m_eLastDirection = Direction.Toggle;
	bool m_bNotify = false;

	/// <summary>
	/// Rewinds the states to the start of the last direction (0 forward, the end in reverse).
	/// </summary>
	public void Reset()
	{
		if (m_poAnim == null)
		{
			return;
		}
		foreach (AnimationState poState in m_poAnim)
		{
			if (m_eLastDirection == Direction.Reverse)
			{
				poState.time = poState.length;
			}
			else if (m_eLastDirection == Direction.Forward)
			{
				poState.time = 0f;
			}
		}
	}

	/// <summary>
	/// The Animation component is kept disabled so the engine does not also advance it (nor with scaled time): the
	/// playing states are moved here by speed x real time, which plays even while the game is paused.
	/// </summary>
	void Update()
	{
		float fDelta = UpdateRealTimeDelta();
		if (fDelta == 0f)
		{
			return;
		}
		if (m_poAnim == null)
		{
			enabled = false;
			return;
		}
		bool bPlaying = false;
		foreach (AnimationState poState in m_poAnim)
		{
			if (!m_poAnim.IsPlaying(poState.name))
			{
				continue;
			}
			float fMovement = poState.speed * fDelta;
			poState.time += fMovement;
			if (fMovement < 0f)
			{
				if (poState.time > 0f)
				{
					bPlaying = true;
				}
				else
				{
					poState.time = 0f;
				}
			}
			else
			{
				if (poState.time < poState.length)
				{
					bPlaying = true;
				}
				else
				{
					poState.time = poState.length;
				}
			}
		}
		m_poAnim.Sample();
		if (bPlaying)
		{
			return;
		}
		enabled = false;
		if (m_bNotify)
		{
			m_bNotify = false;
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
			{
				eventReceiver.SendMessage(callWhenFinished, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	void vPlay(string szClipName, Direction ePlayDirection)
	{
		enabled = true;
		m_poAnim.enabled = false;
		bool bNoName = string.IsNullOrEmpty(szClipName);
		if (bNoName)
		{
			if (!m_poAnim.isPlaying)
			{
				m_poAnim.Play();
			}
		}
		else if (!m_poAnim.IsPlaying(szClipName))
		{
			m_poAnim.Play(szClipName);
		}
		foreach (AnimationState poState in m_poAnim)
		{
			if (bNoName || poState.name == szClipName)
			{
				float fSpeed = Mathf.Abs(poState.speed);
				poState.speed = fSpeed * (int)ePlayDirection;
				if (ePlayDirection == Direction.Reverse && poState.time == 0f)
				{
					poState.time = poState.length;
				}
				else if (ePlayDirection == Direction.Forward && poState.time == poState.length)
				{
					poState.time = 0f;
				}
			}
		}
		m_eLastDirection = ePlayDirection;
		m_bNotify = true;
		m_poAnim.Sample();
	}

	/// <summary>
	/// Plays the clip (all clips when null or empty) on the Animation's object; an inactive object plays nothing and
	/// null is returned. Clears eventReceiver and callWhenFinished.
	/// </summary>
	public static ActiveAnimation Play(Animation poAnim, string szClipName, Direction ePlayDirection)
	{
		if (!NGUITools.GetActive(poAnim.gameObject))
		{
			return null;
		}
		ActiveAnimation poActive = poAnim.GetComponent<ActiveAnimation>();
		if (poActive == null)
		{
			poActive = poAnim.gameObject.AddComponent<ActiveAnimation>();
		}
		poActive.m_poAnim = poAnim;
		poActive.eventReceiver = null;
		poActive.callWhenFinished = null;
		poActive.vPlay(szClipName, ePlayDirection);
		return poActive;
	}
}
