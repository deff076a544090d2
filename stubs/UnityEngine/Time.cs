// Stand-in for Unity 4's UnityEngine.Time: frame clock advanced by Engine.vRunFrame in fixed, deterministic steps.
namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; } = Engine.s_fFrameStep;
		public static float time { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float timeScale = 1f;

		internal static void vReset()
		{
			timeScale = 1f;
			time = 0f;
			realtimeSinceStartup = 0f;
			frameCount = 0;
			deltaTime = Engine.s_fFrameStep;
		}

		internal static void vAdvance()
		{
			deltaTime = Engine.s_fFrameStep * timeScale;
			time += deltaTime;
			// This clock moves by a fixed step rather than by wall-clock time as in Unity, and
			// timeScale does not change it.
			realtimeSinceStartup += Engine.s_fFrameStep;
			frameCount++;
		}
	}
}
