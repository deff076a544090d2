// Stand-in for Unity 4's UnityEngine.Input (+Touch, TouchPhase, KeyCode): touches and keys queued by the host become
// the input of the next frame only; the mouse mirrors touch 0.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		private static List<Touch> s_listQueuedTouches = new List<Touch>();
		private static List<KeyCode> s_listQueuedKeys = new List<KeyCode>();
		private static Touch[] s_aTouches = new Touch[0];
		private static List<KeyCode> s_listKeys = new List<KeyCode>();
		private static Vector2 s_vecLastTouch;

		public static bool multiTouchEnabled = true;

		// ---- host API ----

		public static void vQueueTouch(Vector2 vecPosition, TouchPhase ePhase)
		{
			Touch oTouch = new Touch();
			oTouch.m_vecPosition = vecPosition;
			oTouch.m_ePhase = ePhase;
			s_listQueuedTouches.Add(oTouch);
		}

		public static void vQueueKey(KeyCode eKey)
		{
			s_listQueuedKeys.Add(eKey);
		}

		internal static void vPromote()
		{
			List<Touch> listTouches = new List<Touch>();
			foreach (Touch oQueued in s_listQueuedTouches)
			{
				s_vecLastTouch = oQueued.m_vecPosition;
				listTouches.Add(oQueued);
			}
			s_listQueuedTouches.Clear();
			s_aTouches = listTouches.ToArray();
			s_listKeys = new List<KeyCode>(s_listQueuedKeys);
			s_listQueuedKeys.Clear();
		}

		internal static void vReset()
		{
			s_listQueuedTouches.Clear();
			s_listQueuedKeys.Clear();
			s_aTouches = new Touch[0];
			s_listKeys.Clear();
			s_vecLastTouch = Vector2.zero;
		}

		// ---- Unity API ----

		public static int touchCount { get { return s_aTouches.Length; } }

		public static Touch GetTouch(int nIndex)
		{
			return s_aTouches[nIndex];
		}

		public static bool GetKeyDown(KeyCode eKey)
		{
			return s_listKeys.Contains(eKey);
		}

		public static bool GetKey(KeyCode eKey)
		{
			return s_listKeys.Contains(eKey);
		}

		public static Vector3 mousePosition { get { return s_vecLastTouch; } }

		public static bool GetMouseButtonDown(int nButton)
		{
			return bTouchIn(nButton, TouchPhase.Began, TouchPhase.Began);
		}

		public static bool GetMouseButton(int nButton)
		{
			return bTouchIn(nButton, TouchPhase.Began, TouchPhase.Stationary);
		}

		public static bool GetMouseButtonUp(int nButton)
		{
			return bTouchIn(nButton, TouchPhase.Ended, TouchPhase.Canceled);
		}

		private static bool bTouchIn(int nButton, TouchPhase eFirst, TouchPhase eLast)
		{
			return nButton == 0 && s_aTouches.Length > 0 && s_aTouches[0].phase >= eFirst && s_aTouches[0].phase <= eLast;
		}
	}

	public struct Touch
	{
		internal Vector2 m_vecPosition;
		internal TouchPhase m_ePhase;

		public int fingerId { get { return 0; } }
		public Vector2 position { get { return m_vecPosition; } }
		public TouchPhase phase { get { return m_ePhase; } }
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Tab = 9,
		Return = 13,
		Escape = 27,
		Space = 32,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276,
		Menu = 319
	}
}
