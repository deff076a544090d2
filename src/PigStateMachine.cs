/*
 * Supplies the pig's transition tables to the StateMachine base class and maps function indexes to
 * eight small handlers, each of which passes one state to s. Awake hands the static arrays to base
 * fields, and vCallFunction turns a table index into a call.
 */
using UnityEngine;

/// <summary>
/// Table-driven states. Each event in s_aeEvent selects a run of entries in the repeat and
/// function tables.
/// </summary>
internal class PigStateMachine : StateMachine
{
    private const int c_nStates           = 8;
    private const int c_nEvents           = 8;
    /// <summary>
    /// Equals the length of both s_anFunctionRepeatCount and s_anFunctionIndex, which run in
    /// parallel: entry k of one pairs with entry k of the other.
    /// </summary>
    private const int c_nFunctionRepeatCountArraySize = 24;

    static EStateMachineState[] s_aeState = 
    {
        EStateMachineState.Idle,
        EStateMachineState.Hypnosis,
        EStateMachineState.Flee,
        EStateMachineState.Flick,
        EStateMachineState.Land,
        EStateMachineState.Eat,
        EStateMachineState.Explode,
        EStateMachineState.Drown,
    };

    static EStateMachineEvent[] s_aeEvent = 
    {
        EStateMachineEvent.Done,
        EStateMachineEvent.Flee,
        EStateMachineEvent.Idle,
        EStateMachineEvent.Hypnosis,
        EStateMachineEvent.Flick,
        EStateMachineEvent.Eat,
        EStateMachineEvent.Drown,
        EStateMachineEvent.Die,
    };

    /// <summary>
    /// Start offset of each event's slice in s_anFunctionRepeatCount, in s_aeEvent order. Each
    /// slice runs to the next start or to the table end at 24.
    /// </summary>
    static int[] s_anFunctionRepeatCountStart =
    {
        0, // Done
        5, // Flee
        7, // Idle
        10, // Hypnosis
        14, // Flick
        16, // Eat
        18, // Drown
        21, // Die

    };

    // 1D array - 24 total
    static int[] s_anFunctionRepeatCount =
    {
        1, 1, 2, 1, 3, 1, 7, 2, 1, 5, 1, 1, 1, 5, 5,
        3, 5, 3, 2, 2, 4, 2, 2, 4,
    };

    /// <summary>
    /// Values 0 to 7 select a case in vCallFunction; -1 matches no case there. Slices follow
    /// s_anFunctionRepeatCountStart, not the row layout, so the Flee event covers entries 5 and 6:
    /// index 2 (vFunction0002, passing Flee) with repeat count 1, then -1 with repeat count 7.
    /// </summary>
    static int[] s_anFunctionIndex =
    {
        -1, 0, 1, 0, -1, 2, -1,
        -1, 0, -1, 3, -1,
        3, -1,
        4,
        -1, 5, -1,
        -1, 6, -1,
        -1, 7, -1,
    };

    protected override void Awake()
    {
        base.Awake();

        // The base gets references to the shared static arrays, not copies, so every pig uses the
        // same tables and a change to an element through these fields reaches them all.
        m_nStates = c_nStates;
        m_aeState = s_aeState;
        m_nEvents = c_nEvents;
        m_aeEvent = s_aeEvent;
        m_anFunctionRepeatCountStart = s_anFunctionRepeatCountStart;
        m_nFunctionRepeatCountArraySize = c_nFunctionRepeatCountArraySize;
        m_anFunctionRepeatCount = s_anFunctionRepeatCount;
        m_anFunctionIndex = s_anFunctionIndex;
    }

    protected override void vCallFunction( int nIndex )
    {
        // An index with no case, such as -1, runs nothing.
        switch( nIndex )
        {
            case 0: vFunction0000(); break;
            case 1: vFunction0001(); break;
            case 2: vFunction0002(); break;
            case 3: vFunction0003(); break;
            case 4: vFunction0004(); break;
            case 5: vFunction0005(); break;
            case 6: vFunction0006(); break;
            case 7: vFunction0007(); break;
        }
    }

    private void vFunction0000()
    {
        s( EStateMachineState.Idle );
    }

    private void vFunction0001()
    {
        s( EStateMachineState.Land );
    }

    private void vFunction0002()
    {
        s( EStateMachineState.Flee );
    }

    private void vFunction0003()
    {
        s( EStateMachineState.Hypnosis );
    }

    private void vFunction0004()
    {
        s( EStateMachineState.Flick );
    }

    private void vFunction0005()
    {
        s( EStateMachineState.Eat );
    }

    private void vFunction0006()
    {
        s( EStateMachineState.Drown );
    }

    private void vFunction0007()
    {
        s( EStateMachineState.Explode );
    }
}
