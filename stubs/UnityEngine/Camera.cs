// Stand-in for Unity 4's UnityEngine.Camera: a perspective or orthographic projection from the camera's transform onto
// the whole Screen.width x Screen.height; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		[SerializeField] private float m_fFieldOfView = 60f;
		[SerializeField] private bool m_bOrthographic;
		[SerializeField] private float m_fOrthographicSize = 5f;
		[SerializeField] private float m_fNearClipPlane = 0.3f;
		[SerializeField] private float m_fDepth;
		[SerializeField] private int m_nCullingMask = -1;

		// The first enabled camera on an active object tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (Camera oCamera in Engine.ListActive<Camera>())
				{
					if (oCamera.enabled && oCamera.gameObject.tag == "MainCamera")
					{
						return oCamera;
					}
				}
				return null;
			}
		}

		// Enabled cameras on active objects.
		public static Camera[] allCameras
		{
			get
			{
				List<Camera> aoCameras = Engine.ListActive<Camera>();
				aoCameras.RemoveAll(oCamera => !oCamera.enabled);
				return aoCameras.ToArray();
			}
		}

		public bool orthographic { get { return m_bOrthographic; } set { m_bOrthographic = value; } }
		public float depth { get { return m_fDepth; } set { m_fDepth = value; } }
		public int cullingMask { get { return m_nCullingMask; } set { m_nCullingMask = value; } }

		public Vector3 WorldToViewportPoint(Vector3 vecWorld)
		{
			Transform poTransform = transform;
			Vector3 vecLocal = Quaternion.Inverse(poTransform.rotation) * (vecWorld - poTransform.position);
			Vector2 vecHalf = vecGetHalfExtent(vecLocal.z);
			return new Vector3(0.5f + 0.5f * vecLocal.x / vecHalf.x, 0.5f + 0.5f * vecLocal.y / vecHalf.y, vecLocal.z);
		}

		// z is the distance in front of the camera.
		public Vector3 ViewportToWorldPoint(Vector3 vecViewport)
		{
			Transform poTransform = transform;
			Vector2 vecHalf = vecGetHalfExtent(vecViewport.z);
			Vector3 vecLocal = new Vector3((vecViewport.x - 0.5f) * 2f * vecHalf.x, (vecViewport.y - 0.5f) * 2f * vecHalf.y, vecViewport.z);
			return poTransform.position + poTransform.rotation * vecLocal;
		}

		// The camera covers the whole screen.
		public Vector3 WorldToScreenPoint(Vector3 vecWorld)
		{
			Vector3 vecViewport = WorldToViewportPoint(vecWorld);
			return new Vector3(vecViewport.x * Screen.width, vecViewport.y * Screen.height, vecViewport.z);
		}

		// The ray starts on the near plane; it leaves the camera position (perspective) or runs along the view
		// (orthographic).
		public Ray ScreenPointToRay(Vector3 vecScreen)
		{
			Vector3 vecStart = ViewportToWorldPoint(new Vector3(vecScreen.x / Screen.width, vecScreen.y / Screen.height, m_fNearClipPlane));
			Vector3 vecDirection = m_bOrthographic ? transform.forward : vecStart - transform.position;
			return new Ray(vecStart, vecDirection);
		}

		// Half width and half height of the view at distance fDepth in front of the camera.
		private Vector2 vecGetHalfExtent(float fDepth)
		{
			float fHalfHeight = m_bOrthographic ? m_fOrthographicSize : fDepth * (float)Math.Tan(m_fFieldOfView * 0.5f * Math.PI / 180.0);
			float fAspect = Screen.height > 0 ? (float)Screen.width / Screen.height : 1f;
			return new Vector2(fHalfHeight * fAspect, fHalfHeight);
		}
	}
}
