// Stand-in for NGUI 2.x's AnimationOrTween namespace: the play/enable/disable/trigger enums shared by tweens and animations.
namespace AnimationOrTween
{
	public enum Trigger
	{
		OnClick,
		OnPress,
		OnPressTrue,
		OnPressFalse,
	}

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
		IgnoreDisabledState,
	}

	public enum DisableCondition
	{
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}
}
