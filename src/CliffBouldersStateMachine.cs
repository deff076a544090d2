/// <summary>
/// Table-driven state machine for CliffBoulder, the stack of three gourds. Each tap breaks one piece (HitOne, HitTwo,
/// then Success), and reaching the player before the last piece breaks trips him (TripLeVamp). Nothing sends the event
/// that would lead to Done.
/// </summary>
internal class CliffBouldersStateMachine : StateMachine
{
	private const int c_nStates = 6;
	private const int c_nEvents = 4;
	private const int c_nFunctionRepeatCountArraySize = 10;

	private static EStateMachineState[] s_aeState = new EStateMachineState[c_nStates]
	{
		EStateMachineState.Idle,
		EStateMachineState.HitOne,
		EStateMachineState.HitTwo,
		EStateMachineState.Success,
		EStateMachineState.TripLeVamp,
		EStateMachineState.Done
	};

	private static EStateMachineEvent[] s_aeEvent = new EStateMachineEvent[c_nEvents]
	{
		EStateMachineEvent.HitOne,
		EStateMachineEvent.HitTwo,
		EStateMachineEvent.Success,
		EStateMachineEvent.TripLeVamp
	};

	/// <summary>
	/// Start of each event's runs in the two tables below: HitOne at 0, HitTwo at 2, Success at 5, TripLeVamp at 8.
	/// </summary>
	private static int[] s_anFunctionRepeatCountStart = new int[c_nEvents]
	{
		0,
		2,
		5,
		8
	};

	// Number of consecutive states that share one function index, per event.
	private static int[] s_anFunctionRepeatCount = new int[c_nFunctionRepeatCountArraySize]
	{
		1, 5,		// HitOne:     Idle | rest
		1, 1, 4,	// HitTwo:     Idle | HitOne | rest
		2, 1, 3,	// Success:    Idle, HitOne | HitTwo | rest
		3, 3		// TripLeVamp: Idle, HitOne, HitTwo | rest
	};

	// Function index for each run of states above; -1 ignores the event.
	private static int[] s_anFunctionIndex = new int[c_nFunctionRepeatCountArraySize]
	{
		0, -1,		// HitOne
		-1, 1, -1,	// HitTwo
		-1, 2, -1,	// Success
		3, -1		// TripLeVamp
	};

	protected override void Awake()
	{
		base.Awake();
		m_nStates = c_nStates;
		m_aeState = s_aeState;
		m_nEvents = c_nEvents;
		m_aeEvent = s_aeEvent;
		m_anFunctionRepeatCountStart = s_anFunctionRepeatCountStart;
		m_nFunctionRepeatCountArraySize = c_nFunctionRepeatCountArraySize;
		m_anFunctionRepeatCount = s_anFunctionRepeatCount;
		m_anFunctionIndex = s_anFunctionIndex;
	}

	protected override void vCallFunction(int nIndex)
	{
		switch (nIndex)
		{
			case 0: vFunction0000(); break;
			case 1: vFunction0001(); break;
			case 2: vFunction0002(); break;
			case 3: vFunction0003(); break;
		}
	}

	private void vFunction0000()
	{
		s(EStateMachineState.HitOne);
	}

	private void vFunction0001()
	{
		s(EStateMachineState.HitTwo);
	}

	private void vFunction0002()
	{
		s(EStateMachineState.Success);
	}

	private void vFunction0003()
	{
		s(EStateMachineState.TripLeVamp);
	}
}
