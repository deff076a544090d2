/*
 * Shows completed missions one at a time in a sliding popup. NotifyCompletedMission queues each
 * mission and shows it at once only if it heads the queue. ShowPopup plays the tween forward and
 * starts a timer; Update counts the timer down and calls HidePopup, which plays the tween back and
 * dequeues the shown mission. When that backward tween ends, HidePopupFinished shows the next
 * queued mission or hides the details.
 */
using System.Collections.Generic;
using UnityEngine;

public class MissionCompletePopup : IgnoreTimeScale
{
	public float m_displayTime = 1f;

	public AudioHelper.AudioClipContainer m_SoundAchievement;

	private float m_displayTimer;

	private TweenPosition m_tweenPos;

	private Queue<Mission> m_completedMissionQueue = new Queue<Mission>();

	public MissionListItem m_missionDetails;

	public bool m_Show;

	private void Start()
	{
		this.m_tweenPos = base.GetComponentInChildren<TweenPosition>();
		if (this.m_tweenPos)
		{
			this.m_tweenPos.enabled = false;
		}
		if (this.m_missionDetails)
		{
			if (this.m_missionDetails.GetComponent<UIButton>())
			{
				this.m_missionDetails.GetComponent<UIButton>().enabled = false;
			}
			this.m_missionDetails.gameObject.SetActive(false);
		}
	}

	private void Update()
	{
		// In the editor, ticking m_Show previews the popup with whatever details are currently
		// set.
		if (Application.isEditor && this.m_Show)
		{
			this.ShowPopup();
			this.m_Show = false;
		}
		if (this.m_displayTimer > 0f)
		{
			// Uses the IgnoreTimeScale delta, so the popup still closes while the game is paused.
			this.m_displayTimer -= this.UpdateRealTimeDelta();
			if (this.m_displayTimer <= 0f)
			{
				this.HidePopup();
			}
		}
	}

	public void NotifyCompletedMission(Mission completedMission)
	{
		if (completedMission != null)
		{
			this.m_completedMissionQueue.Enqueue(completedMission);
			// If another mission is already showing or waiting, this one waits for
			// HidePopupFinished.
			if (this.m_completedMissionQueue.Peek() == completedMission)
			{
				this.SetCompletedMissionDetails(completedMission);
			}
		}
	}

	private void SetCompletedMissionDetails(Mission completedMission)
	{
		if (completedMission != null)
		{
			if (completedMission.m_Icon)
			{
				this.m_missionDetails.vSetIcon(completedMission.m_Icon.spriteName);
			}
			this.m_missionDetails.vSetPointValue(completedMission.m_Reward);
			this.m_missionDetails.vSetText(completedMission.szGetText());
			this.m_missionDetails.vSetStatus(true);
			this.ShowPopup();
		}
	}

	private void ShowPopup()
	{
		this.m_missionDetails.gameObject.SetActive(true);
		this.m_tweenPos.Play(true);
		// Clears the finish callback so that only the backward tween calls HidePopupFinished.
		this.m_tweenPos.eventReceiver = null;
		this.m_tweenPos.callWhenFinished = string.Empty;
		AudioManager.vPlayUISound(this.m_SoundAchievement.getAudioClip(), 0.7f, 1f);
		this.m_displayTimer = this.m_displayTime;
	}

	private void HidePopup()
	{
		this.m_tweenPos.Play(false);
		this.m_tweenPos.eventReceiver = base.gameObject;
		this.m_tweenPos.callWhenFinished = "HidePopupFinished";
		this.m_displayTimer = 0f;
		if (this.m_completedMissionQueue.Count > 0)
		{
			this.m_completedMissionQueue.Dequeue();
		}
	}

	private void HidePopupFinished()
	{
		if (this.m_completedMissionQueue.Count > 0)
		{
			this.SetCompletedMissionDetails(this.m_completedMissionQueue.Peek());
		}
		else
		{
			this.m_missionDetails.gameObject.SetActive(false);
		}
	}
}
