// Stand-in for the "HUD Text" add-on's UIFollowTarget: keeps a UI object over a world target, hiding its children off screen.
using UnityEngine;

public class UIFollowTarget : MonoBehaviour
{
	public Transform target;
	/// <summary>
	/// Camera that sees the target (found by the target's layer, else Camera.main).
	/// </summary>
	Camera m_poGameCamera;
	/// <summary>
	/// Camera that draws this object (found by this object's layer).
	/// </summary>
	Camera m_poUiCamera;

	bool m_bIsVisible = true;

	void Start()
	{
		if (target == null)
		{
			Debug.LogError("UIFollowTarget on " + name + " has no target");
			enabled = false;
			return;
		}
		m_poGameCamera = poFindCameraForLayer(target.gameObject.layer);
		if (m_poGameCamera == null)
		{
			m_poGameCamera = Camera.main;
		}
		m_poUiCamera = poFindCameraForLayer(gameObject.layer);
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
	/// Visible when the target is in front of the game camera and inside its view; then
	/// this object is placed at the same viewport point of the UI camera, in whole pixels, at local z 0.
	/// </summary>
	void LateUpdate()
	{
		if (target == null || m_poGameCamera == null)
		{
			return;
		}
		Vector3 vecPos = m_poGameCamera.WorldToViewportPoint(target.position);
		bool bVisible = (m_poGameCamera.orthographic || vecPos.z > 0f) && vecPos.x > 0f && vecPos.x < 1f && vecPos.y > 0f && vecPos.y < 1f;
		if (m_bIsVisible != bVisible)
		{
			vSetVisible(bVisible);
		}
		if (bVisible && m_poUiCamera != null)
		{
			transform.position = m_poUiCamera.ViewportToWorldPoint(vecPos);
			Vector3 vecLocal = transform.localPosition;
			vecLocal.x = Mathf.FloorToInt(vecLocal.x);
			vecLocal.y = Mathf.FloorToInt(vecLocal.y);
			vecLocal.z = 0f;
			transform.localPosition = vecLocal;
		}
	}
}
