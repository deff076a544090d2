/*
 * The front-end achievements screen sets its localized title and lays out its item rows on enable.
 * Exiting returns to the Frontend scene with its music and camera.
 */
using UnityEngine;

public class AchievementMenu : MonoBehaviour
{
	public UILabel m_titleLabel;

	public UITable m_itemTable;

	private void OnEnable()
	{
		this.m_titleLabel.text = Localization.instance.Get("Achievements");
		this.m_titleLabel.MarkAsChanged();
		this.m_itemTable.Reposition();
	}

	private void ExitButtonPressed()
	{
		AudioManager.vFadeInLoopingMusicCue(AudioManager.LoopingMusicCue.FrontEnd, 1f);
		MainMenuScreen.AutoOpenLeCryptMenu();
		SceneManager.LoadScene("Frontend");
		if (SceneManager.isSceneLoaded("AchievementsMenu"))
		{
			SceneManager.UnloadScene("AchievementsMenu");
		}
		CameraManager.Instance().SetActiveCamera("Menu Camera");
	}
}
