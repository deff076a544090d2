/// <summary>
/// Supplies the transition tables for a ten-state LeWurst machine with seven events, laid out like
/// DonutPileStateMachine. Awake passes the static arrays to the StateMachine base, which calls
/// vCallFunction with indices from s_anFunctionIndex; each of the ten functions only sets one
/// target state through s.
/// </summary>
internal class LeWurstStateMachine : StateMachine
{
	private const int c_nStates = 10;

	private const int c_nEvents = 7;

	private const int c_nFunctionRepeatCountArraySize = 35;

	private static EStateMachineState[] s_aeState = new EStateMachineState[]
	{
		EStateMachineState.Idle,
		EStateMachineState.Swing,
		EStateMachineState.Land,
		EStateMachineState.Hypnosis,
		EStateMachineState.Attack,
		EStateMachineState.Done,
		EStateMachineState.Pinned,
		EStateMachineState.WaitForDie,
		EStateMachineState.Die,
		EStateMachineState.Dead
	};

	private static EStateMachineEvent[] s_aeEvent = new EStateMachineEvent[]
	{
		EStateMachineEvent.Done,
		EStateMachineEvent.Swing,
		EStateMachineEvent.Hypnosis,
		EStateMachineEvent.Attack,
		EStateMachineEvent.Pinned,
		EStateMachineEvent.WaitForDie,
		EStateMachineEvent.Die
	};

	/// <summary>
	/// One start offset per event into the run-length table; an event's slice runs up to the next
	/// offset, and the last one runs to entry 34.
	/// </summary>
	private static int[] s_anFunctionRepeatCountStart = new int[]
	{
		0, 9, 13, 17, 21, 27, 32
	};

	/// <summary>
	/// The 35 run lengths sum to 70, ten states times seven events, and every event's slice sums to
	/// 10, so adding a state means lengthening each slice.
	/// </summary>
	private static int[] s_anFunctionRepeatCount = new int[]
	{
		1, 1, 2, 1, 1, 1, 1, 1, 1, 1,
		3, 2, 4, 1, 2, 3, 4, 1, 1, 1,
		7, 1, 1, 3, 1, 1, 3, 3, 1, 2,
		1, 3, 6, 2, 2
	};

	/// <summary>
	/// One function per run, with -1 for none. For event Done, runs 0 to 8 over the states in order
	/// send Swing to Land, Land and Hypnosis to Idle, Attack to Done, Pinned to Idle and Die to
	/// Dead, while Idle, Done, WaitForDie and Dead ignore it.
	/// </summary>
	private static int[] s_anFunctionIndex = new int[]
	{
		-1, 0, 1, 2, -1, 1, -1, 3, -1, 4,
		-1, 5, -1, 5, -1, 5, -1, 6, -1, 6,
		-1, 7, -1, 7, -1, 7, -1, -1, 8, -1,
		8, -1, -1, 9, -1
	};

	protected override void Awake()
	{
		base.Awake();
		this.m_nStates = c_nStates;
		this.m_aeState = LeWurstStateMachine.s_aeState;
		this.m_nEvents = c_nEvents;
		this.m_aeEvent = LeWurstStateMachine.s_aeEvent;
		this.m_anFunctionRepeatCountStart = LeWurstStateMachine.s_anFunctionRepeatCountStart;
		this.m_nFunctionRepeatCountArraySize = c_nFunctionRepeatCountArraySize;
		this.m_anFunctionRepeatCount = LeWurstStateMachine.s_anFunctionRepeatCount;
		this.m_anFunctionIndex = LeWurstStateMachine.s_anFunctionIndex;
	}

	/// <summary>
	/// Indices outside 0 to 9 match no case and do nothing.
	/// </summary>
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
		case 2:
			this.vFunction0002();
			break;
		case 3:
			this.vFunction0003();
			break;
		case 4:
			this.vFunction0004();
			break;
		case 5:
			this.vFunction0005();
			break;
		case 6:
			this.vFunction0006();
			break;
		case 7:
			this.vFunction0007();
			break;
		case 8:
			this.vFunction0008();
			break;
		case 9:
			this.vFunction0009();
			break;
		}
	}

	private void vFunction0000()
	{
		this.s(EStateMachineState.Land);
	}

	private void vFunction0001()
	{
		this.s(EStateMachineState.Idle);
	}

	private void vFunction0002()
	{
		this.s(EStateMachineState.Done);
	}

	private void vFunction0003()
	{
		this.s(EStateMachineState.Dead);
	}

	private void vFunction0004()
	{
		this.s(EStateMachineState.Swing);
	}

	private void vFunction0005()
	{
		this.s(EStateMachineState.Hypnosis);
	}

	private void vFunction0006()
	{
		this.s(EStateMachineState.Attack);
	}

	private void vFunction0007()
	{
		this.s(EStateMachineState.Pinned);
	}

	private void vFunction0008()
	{
		this.s(EStateMachineState.WaitForDie);
	}

	private void vFunction0009()
	{
		this.s(EStateMachineState.Die);
	}
}
