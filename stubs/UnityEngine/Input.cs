// Stand-in for Unity 4's UnityEngine.Input (+Touch, TouchPhase, KeyCode): touches and keys queued by the host become
// the input of the next frame only.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		private static List<Touch> s_listQueuedTouches = new List<Touch>();
		private static List<KeyCode> s_listQueuedKeys = new List<KeyCode>();
		private static Touch[] s_aTouches = new Touch[0];
		private static List<KeyCode> s_listKeys = new List<KeyCode>();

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
			s_aTouches = s_listQueuedTouches.ToArray();
			s_listQueuedTouches.Clear();
			s_listKeys = new List<KeyCode>(s_listQueuedKeys);
			s_listQueuedKeys.Clear();
		}

		internal static void vReset()
		{
			s_listQueuedTouches.Clear();
			s_listQueuedKeys.Clear();
			s_aTouches = new Touch[0];
			s_listKeys.Clear();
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
	}

	public struct Touch
	{
		internal Vector2 m_vecPosition;
		internal TouchPhase m_ePhase;

		/// <summary>
		/// Every touch reports finger 0 in this stub, while Unity gives each finger on the screen
		/// its own id.
		/// </summary>
		public int fingerId { get { return 0; } }
		public Vector2 position { get { return m_vecPosition; } }
		public TouchPhase phase { get { return m_ePhase; } }
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended
	}

	public enum KeyCode
	{
		Escape = 27
	}
}
