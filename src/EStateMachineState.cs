/// <summary>
/// The states of the game's state machines (StateMachine and its tables) and of LeVamp. Idle, the first state of most
/// machines, is the default value; no code depends on the others' order.
/// </summary>
public enum EStateMachineState
{
	Idle,
	Attack,
	Dead,
	Die,
	Disable,
	Done,
	Drown,
	Eat,
	Explode,
	Fail,
	Flee,
	Flick,
	HitOne,
	HitTwo,
	Hypnosis,
	IdleBelow,
	Land,
	Pinned,
	Run,
	Success,
	Swing,
	TripLeVamp,
	WaitForDie,
	Yank
}
