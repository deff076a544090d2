/// <summary>
/// Supplies the transition tables for a three-state pastry pile (Idle, Success, Done) driven by the
/// Done and Success events. Awake hands the shared static arrays to the StateMachine base, and
/// vCallFunction maps table indices 0 and 1 to functions that each switch to one target state.
/// </summary>
internal class DonutPileStateMachine : StateMachine
{
	private const int c_nStates = 3;

	private const int c_nEvents = 2;

	private const int c_nFunctionRepeatCountArraySize = 5;

	private static EStateMachineState[] s_aeState = new EStateMachineState[]
	{
		EStateMachineState.Idle,
		EStateMachineState.Success,
		EStateMachineState.Done
	};

	private static EStateMachineEvent[] s_aeEvent = new EStateMachineEvent[]
	{
		EStateMachineEvent.Done,
		EStateMachineEvent.Success
	};

	private static int[] s_anFunctionRepeatCountStart = new int[]
	{
		0, 3
	};

	/// <summary>
	/// The run lengths sum to 6, three states times two events; by the start offsets, event Done
	/// uses entries 0 to 2 and event Success uses entries 3 to 4, each slice summing to 3.
	/// </summary>
	private static int[] s_anFunctionRepeatCount = new int[]
	{
		1, 1, 1, 1, 2
	};

	/// <summary>
	/// Pairs entry for entry with the run lengths, where -1 names no function. Read over the states
	/// in order, Success on Idle runs function 1 and Done on Success runs function 0.
	/// </summary>
	private static int[] s_anFunctionIndex = new int[]
	{
		-1, 0, -1, 1, -1
	};

	protected override void Awake()
	{
		base.Awake();
		this.m_nStates = c_nStates;
		this.m_aeState = DonutPileStateMachine.s_aeState;
		this.m_nEvents = c_nEvents;
		this.m_aeEvent = DonutPileStateMachine.s_aeEvent;
		this.m_anFunctionRepeatCountStart = DonutPileStateMachine.s_anFunctionRepeatCountStart;
		this.m_nFunctionRepeatCountArraySize = c_nFunctionRepeatCountArraySize;
		this.m_anFunctionRepeatCount = DonutPileStateMachine.s_anFunctionRepeatCount;
		this.m_anFunctionIndex = DonutPileStateMachine.s_anFunctionIndex;
	}

	protected override void vCallFunction(int nIndex)
	{
		switch (nIndex)
		{
		case 0:
			this.vFunction0000();
			break;
		case 1:
			this.vFunction0001();
			break;
		}
	}

	private void vFunction0000()
	{
		this.s(EStateMachineState.Done);
	}

	private void vFunction0001()
	{
		this.s(EStateMachineState.Success);
	}
}
