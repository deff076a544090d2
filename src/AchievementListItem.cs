/*
 * Shows one achievement as a list row. On every enable it reads the stored progress for
 * m_Achievement and fills the name, description and progress labels. The name and description are
 * localization keys built from the GameObject's name, so each row's object name must match its
 * keys.
 */
using System;
using UnityEngine;

public class AchievementListItem : MonoBehaviour
{
	public UILabel m_name;

	public UILabel m_description;

	public UILabel m_progress;

	public UISprite m_icon;

	public AchievementMenu m_menu;

	private const string c_textName = "*";

	private const string c_textDescriptionPre = "*_pre_earned";

	private const string c_textDescriptionPost = "*_post_earned";

	/// <summary>
	/// Index into PersistentData.m_AchievementProgress.
	/// </summary>
	public EAchievement m_Achievement = EAchievement.BobbingForGarlic;

	private void OnEnable()
	{
		this.UpdateAchievement();
	}

	public void UpdateAchievement()
	{
		this.SetName(c_textName.Replace("*", base.name));
		AchievementDefinition poAchievementDefinition = SocialManager.poGetAchievementDefinition(this.m_Achievement);
		double fProgress = PersistentData.m_AchievementProgress[(int)this.m_Achievement];
		// The progress is a percentage toward the goal: 30 is shown as "30%", 100 as "Earned".
		float fRatio = (float)(fProgress / AchievementDefinition.c_fAchievementMaxValue);
		// Below the maximum, the description key gets the "_pre_earned" suffix and the ratio is
		// shown as a rounded percentage: a ratio of 0.456 prints "46%". At or above the maximum,
		// the key gets "_post_earned" and the row shows the word "Earned".
		if (fProgress < AchievementDefinition.c_fAchievementMaxValue)
		{
			this.SetDescription(c_textDescriptionPre.Replace("*", base.name));
			this.SetProgress(Mathf.RoundToInt(fRatio * 100f));
		}
		else
		{
			this.SetDescription(c_textDescriptionPost.Replace("*", base.name));
			this.SetProgress("Earned");
		}
	}

	public void SetName(string name)
	{
		if (this.m_name)
		{
			UILocalize poLocalize;
			// With a UILocalize on the label, the string is treated as a key and looked up;
			// otherwise it is shown as-is.
			if (poLocalize = this.m_name.GetComponent<UILocalize>())
			{
				poLocalize.key = name;
			}
			else
			{
				this.m_name.text = name;
			}
			this.m_name.MarkAsChanged();
		}
	}

	public void SetDescription(string desc)
	{
		if (this.m_description)
		{
			UILocalize poLocalize;
			if (poLocalize = this.m_description.GetComponent<UILocalize>())
			{
				poLocalize.key = desc;
			}
			else
			{
				this.m_description.text = desc;
			}
			this.m_description.MarkAsChanged();
		}
	}

	public void SetProgress(string progress)
	{
		if (this.m_progress)
		{
			this.m_progress.text = progress;
			this.m_progress.MarkAsChanged();
		}
	}

	public void SetProgress(int progress)
	{
		if (this.m_progress)
		{
			this.m_progress.text = progress.ToString() + "%";
			this.m_progress.MarkAsChanged();
		}
	}
}
