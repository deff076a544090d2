// Stand-in glue for the engine reset: puts the statics of physics, audio and Social back to their
// start values (called by Engine.vReset()).
namespace UnityEngine
{
	internal static class EngineSystems
	{
		internal static void vReset()
		{
			Physics.vReset();
			AudioListener.vReset();
			Social.vReset();
		}
	}
}
