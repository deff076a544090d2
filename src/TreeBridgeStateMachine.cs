/*
 * Supplies the tables and functions for a four-state machine. From Idle, a Success or Fail event
 * runs the function that passes that state to s. From Success or Fail, a Done event passes Done.
 * Every other state and event pair maps to -1. Awake hands the static tables and counts to the
 * StateMachine base fields, and vCallFunction maps indices 0 to 2 to the three functions.
 */
using UnityEngine;

internal class TreeBridgeStateMachine : StateMachine
{
    private static EStateMachineState[] s_aeState = new EStateMachineState[]
    {
		EStateMachineState.Idle,
        EStateMachineState.Success,
        EStateMachineState.Fail,
        EStateMachineState.Done,
    };

    private static EStateMachineEvent[] s_aeEvent = new EStateMachineEvent[]
    {
        EStateMachineEvent.Done,
        EStateMachineEvent.Success,
        EStateMachineEvent.Fail,
    };

    /// <summary>
    /// Where each event's pairs start, in s_aeEvent order: Done at 0, Success at 3, Fail at 5. For
    /// example, Done reads counts 1, 2, 1 over Idle, then Success and Fail, then Done, with indices
    /// -1, 0, -1.
    /// </summary>
    private static int[] s_anFunctionRepeatCountStart = new int[]
    {
        0,
        3,
        5,
    };
    
    /// <summary>
    /// Read in pairs with s_anFunctionIndex at the same position: a run of this many states shares
    /// that function, and -1 ignores the event. Its length must equal c_nFunctionRepeatCountArraySize.
    /// </summary>
    private static int[] s_anFunctionRepeatCount = new int[]
    {
        1, 2,
        1, 1, 3,
        1, 3,
    };
    
    private static int[] s_anFunctionIndex = new int[]
    {
        -1, 0,
        -1, 1,
        -1, 2,
        -1,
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
        }
    }

    private void vFunction0000()
    {
        s(EStateMachineState.Done);
    }

    private void vFunction0001()
    {
        s(EStateMachineState.Success);
    }

    private void vFunction0002()
    {
        s(EStateMachineState.Fail);
    }

    private const int c_nStates = 4;
    private const int c_nEvents = 3;

    private const int c_nFunctionRepeatCountArraySize = 7;
}
