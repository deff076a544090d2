// Stand-in for Unity 4's UnityEngine.Camera: a perspective or orthographic projection from the camera's transform onto
// Screen.width x Screen.height pixels (times the camera's viewport rect); nothing is drawn.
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
		[SerializeField] private float m_fFarClipPlane = 1000f;
		[SerializeField] private float m_fDepth;
		[SerializeField] private int m_nCullingMask = -1;
		[SerializeField] private Rect m_Rect = new Rect(0f, 0f, 1f, 1f);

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

		public float fieldOfView { get { return m_fFieldOfView; } set { m_fFieldOfView = value; } }
		public bool orthographic { get { return m_bOrthographic; } set { m_bOrthographic = value; } }
		public float orthographicSize { get { return m_fOrthographicSize; } set { m_fOrthographicSize = value; } }
		public float nearClipPlane { get { return m_fNearClipPlane; } set { m_fNearClipPlane = value; } }
		public float farClipPlane { get { return m_fFarClipPlane; } set { m_fFarClipPlane = value; } }
		public float depth { get { return m_fDepth; } set { m_fDepth = value; } }
		public int cullingMask { get { return m_nCullingMask; } set { m_nCullingMask = value; } }
		// Normalized viewport rect on the screen.
		public Rect rect { get { return m_Rect; } set { m_Rect = value; } }
		public Rect pixelRect { get { return new Rect(m_Rect.x * Screen.width, m_Rect.y * Screen.height, m_Rect.width * Screen.width, m_Rect.height * Screen.height); } }
		public int pixelWidth { get { return (int)pixelRect.width; } }
		public int pixelHeight { get { return (int)pixelRect.height; } }
		public float aspect { get { Rect oPixels = pixelRect; return oPixels.height > 0f ? oPixels.width / oPixels.height : 1f; } }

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

		public Vector3 WorldToScreenPoint(Vector3 vecWorld)
		{
			return ViewportToScreenPoint(WorldToViewportPoint(vecWorld));
		}

		public Vector3 ScreenToWorldPoint(Vector3 vecScreen)
		{
			return ViewportToWorldPoint(ScreenToViewportPoint(vecScreen));
		}

		public Vector3 ViewportToScreenPoint(Vector3 vecViewport)
		{
			Rect oPixels = pixelRect;
			return new Vector3(oPixels.x + vecViewport.x * oPixels.width, oPixels.y + vecViewport.y * oPixels.height, vecViewport.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 vecScreen)
		{
			Rect oPixels = pixelRect;
			return new Vector3((vecScreen.x - oPixels.x) / oPixels.width, (vecScreen.y - oPixels.y) / oPixels.height, vecScreen.z);
		}

		// The ray starts on the near plane; it leaves the camera position (perspective) or runs along the view
		// (orthographic).
		public Ray ViewportPointToRay(Vector3 vecViewport)
		{
			Vector3 vecStart = ViewportToWorldPoint(new Vector3(vecViewport.x, vecViewport.y, m_fNearClipPlane));
			Vector3 vecDirection = m_bOrthographic ? transform.forward : vecStart - transform.position;
			return new Ray(vecStart, vecDirection);
		}

		public Ray ScreenPointToRay(Vector3 vecScreen)
		{
			return ViewportPointToRay(ScreenToViewportPoint(vecScreen));
		}

		// Half width and half height of the view at distance fDepth in front of the camera.
		private Vector2 vecGetHalfExtent(float fDepth)
		{
			float fHalfHeight = m_bOrthographic ? m_fOrthographicSize : fDepth * (float)Math.Tan(m_fFieldOfView * 0.5f * Math.PI / 180.0);
			return new Vector2(fHalfHeight * aspect, fHalfHeight);
		}
	}
}
