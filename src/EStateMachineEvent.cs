/// <summary>
/// The events sent to the game's state machines (StateMachine.bProcessEvent). No code depends on the order.
/// </summary>
public enum EStateMachineEvent
{
	Attack,
	Die,
	Done,
	Drown,
	Eat,
	Fail,
	Flee,
	Flick,
	HitOne,
	HitTwo,
	Hypnosis,
	Idle,
	Pinned,
	Success,
	Swing,
	TripLeVamp,
	WaitForDie,
	Yank
}
