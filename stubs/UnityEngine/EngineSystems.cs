// Stand-in glue for the engine reset: puts the statics of physics, audio, shaders and Social back to their
// start values (called by Engine.vReset()).
namespace UnityEngine
{
	internal static class EngineSystems
	{
		internal static void vReset()
		{
			Physics.vReset();
			AudioListener.vReset();
			Shader.vReset();
			Social.vReset();
		}
	}
}
