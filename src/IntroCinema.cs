using UnityEngine;

/// <summary>
/// Plays the intro cinema (its sound, for a placeholder length) in the IntroCinema scene, loaded by
/// BatsInit on the first start and by the crypt menu's film button. A tap skips it. At its end the
/// Frontend comes up (with the crypt menu again after a replay from it), BatsInit.m_bIntroCinemaDone
/// is set and the scene unloads itself.
/// </summary>
public class IntroCinema : MonoBehaviour
{
	private const string c_szFrontEndScene = "Frontend";

	public float m_Duration = 10.0f;

	private float m_fTimeLeft;
	private bool m_bReplay;
	private bool m_bDone;

	void OnEnable()
	{
		m_fTimeLeft = m_Duration;
		m_bDone = false;
		// The first showing comes before the intro is done; a replay comes after.
		m_bReplay = BatsInit.m_bIntroCinemaDone;
		AudioManager.vPlayIntroCinema();
		// The film button faded the screen to black before loading this scene.
		FullscreenFade.FadeFromBlack(string.Empty, null, 0.0f);
	}

	void Update()
	{
		if (m_bDone)
		{
			return;
		}
		m_fTimeLeft -= Time.deltaTime;
		if (m_fTimeLeft <= 0.0f || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began))
		{
			vEnd();
		}
	}

	private void vEnd()
	{
		m_bDone = true;
		AudioManager.vKillUISounds();

		if (m_bReplay)
		{
			MainMenuScreen.AutoOpenLeCryptMenu();
		}
		SceneManager.LoadScene(c_szFrontEndScene);
		BatsInit.m_bIntroCinemaDone = true;

		SceneManager.UnloadScene(SceneManager.szGetSceneNameFromRootObject(transform.root.gameObject));
	}
}
