/// <summary>
/// The owner of a StateMachine, told when a state is left and when one is entered.
/// </summary>
public interface IStateMachineOwner
{
	void vStateInit(EStateMachineState eState);
	void vStateExit(EStateMachineState eState);
}
