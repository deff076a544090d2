// Stand-in for Unity 4's UnityEngine.Debug: logs to standard output ("Warning: ", "Error: ", "Exception: " prefixes).
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object poMessage) { Console.WriteLine(poMessage); }
		public static void LogWarning(object poMessage) { Console.WriteLine("Warning: " + poMessage); }
		public static void LogError(object poMessage) { Console.WriteLine("Error: " + poMessage); }
		public static void LogException(Exception oException) { Console.WriteLine("Exception: " + oException); }

		// Nothing is drawn.
		public static void DrawLine(Vector3 vecStart, Vector3 vecEnd, Color clrColor) { }
	}
}
