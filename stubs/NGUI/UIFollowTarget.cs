// Stand-in for the "HUD Text" add-on's UIFollowTarget: keeps a UI object over a world target, hiding its children off screen.
using UnityEngine;

public class UIFollowTarget : MonoBehaviour
{
	public Transform target;
	/// <summary>
	/// Camera that sees the target (found by the target's layer, else Camera.main).
	/// </summary>
	public Camera gameCamera;
	/// <summary>
	/// Camera that draws this object (found by this object's layer).
	/// </summary>
	public Camera uiCamera;
	public bool disableIfInvisible = true;

	bool m_bIsVisible = true;

	void Start()
	{
		if (target == null)
		{
			Debug.LogError("UIFollowTarget on " + name + " has no target");
			enabled = false;
			return;
		}
		if (gameCamera == null)
		{
			gameCamera = poFindCameraForLayer(target.gameObject.layer);
			if (gameCamera == null)
			{
				gameCamera = Camera.main;
			}
		}
		if (uiCamera == null)
		{
			uiCamera = poFindCameraForLayer(gameObject.layer);
		}
		vSetVisible(false);
	}

	static Camera poFindCameraForLayer(int nLayer)
	{
		int nMask = 1 << nLayer;
		Camera[] apoCameras = Camera.allCameras;
		for (int i = 0; i < apoCameras.Length; ++i)
		{
			if ((apoCameras[i].cullingMask & nMask) != 0)
			{
				return apoCameras[i];
			}
		}
		return null;
	}

	void vSetVisible(bool bVisible)
	{
		m_bIsVisible = bVisible;
		NGUITools.SetActiveChildren(gameObject, bVisible);
	}

	/// <summary>
	/// Visible when the target is in front of the game camera (and inside its view when disableIfInvisible); then
	/// this object is placed at the same viewport point of the UI camera, in whole pixels, at local z 0.
	/// </summary>
	void LateUpdate()
	{
		if (target == null || gameCamera == null)
		{
			return;
		}
		Vector3 vecPos = gameCamera.WorldToViewportPoint(target.position);
		bool bVisible = (gameCamera.orthographic || vecPos.z > 0f) && (!disableIfInvisible || (vecPos.x > 0f && vecPos.x < 1f && vecPos.y > 0f && vecPos.y < 1f));
		if (m_bIsVisible != bVisible)
		{
			vSetVisible(bVisible);
		}
		if (bVisible && uiCamera != null)
		{
			transform.position = uiCamera.ViewportToWorldPoint(vecPos);
			Vector3 vecLocal = transform.localPosition;
			vecLocal.x = Mathf.FloorToInt(vecLocal.x);
			vecLocal.y = Mathf.FloorToInt(vecLocal.y);
			vecLocal.z = 0f;
			transform.localPosition = vecLocal;
		}
	}
}
