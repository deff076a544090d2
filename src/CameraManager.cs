using UnityEngine;

/// <summary>
/// Switches between the game's cameras ("Menu Camera", "Gameplay Camera"), found by the name of
/// their GameObject. Only the active camera's GameObject is active, so its components' OnEnable and
/// OnDisable run on every switch.
/// </summary>
public class CameraManager : MonoBehaviour
{
	public Camera[] m_Cameras = new Camera[0];

	private Camera m_ActiveCamera;

	private static CameraManager s_poSingleton = null;

	public static CameraManager Instance()
	{
		return s_poSingleton;
	}

	void Awake()
	{
		s_poSingleton = this;
		// Until the first switch, the active camera is the first one active in the scene.
		foreach (Camera poCamera in m_Cameras)
		{
			if (poCamera && poCamera.gameObject.activeSelf)
			{
				m_ActiveCamera = poCamera;
				break;
			}
		}
	}

	public void SetActiveCamera(string szName)
	{
		Camera poNewCamera = null;
		foreach (Camera poCamera in m_Cameras)
		{
			if (poCamera && poCamera.gameObject.name == szName)
			{
				poNewCamera = poCamera;
				break;
			}
		}
		if (!poNewCamera)
		{
			Debug.LogError("CameraManager::SetActiveCamera('" + szName + "'): not found");
			return;
		}

		foreach (Camera poCamera in m_Cameras)
		{
			if (poCamera && poCamera != poNewCamera)
			{
				poCamera.gameObject.SetActive(false);
			}
		}
		poNewCamera.gameObject.SetActive(true);
		m_ActiveCamera = poNewCamera;
	}

	public Camera GetActiveCamera()
	{
		return m_ActiveCamera;
	}
}
