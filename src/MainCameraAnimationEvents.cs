/*
 * Handles animation events from the UI camera: it plays the idle clip on enable, disables the
 * Frontend scene when gameplay begins, and, when a startup scene exists, switches to the gameplay
 * camera before telling LeVamp the intro is done. The listener is only stored and handed back.
 */
using UnityEngine;

public class MainCameraAnimationEvents : MonoBehaviour
{
	private GameObject m_Listener;

	public void SetAnimationEventListener(GameObject listener)
	{
		this.m_Listener = listener;
	}

	public void Start()
	{
	}

	public void OnEnable()
	{
		base.animation.Play("IdleUICamera");
	}

	public void AnimTrigger_BeginGameplay()
	{
		SceneManager.DisableScene("Frontend");
	}

	public void AnimTrigger_ExitToGameplay()
	{
		if (RootManager.bStartupExists())
		{
			CameraManager.Instance().SetActiveCamera("Gameplay Camera");
			BatsGameplayCamera poGameplayCamera = CameraManager.Instance().GetActiveCamera().GetComponent<BatsGameplayCamera>();
			if (poGameplayCamera)
			{
				poGameplayCamera.vSetDesiredSmoothTime(0.3f);
			}
		}
		LeVamp.vIntroComplete();
	}

	public GameObject GetAnimationEventListener()
	{
		return this.m_Listener;
	}
}
