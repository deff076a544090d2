// Stand-in for NGUI 2.x's AnimationOrTween namespace: the play direction and enable condition enums shared by tweens and animations.
namespace AnimationOrTween
{
	public enum Direction
	{
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}

	public enum EnableCondition
	{
		DoNothing = 0,
		EnableThenPlay,
	}
}
