/*
 * Configures the StateMachine base with Clovis's eight states, five events and the tables that map
 * each event and state pair to a transition function. Awake hands the static tables to the base
 * fields. vCallFunction dispatches an index taken from s_anFunctionIndex to one of seven
 * functions, each passing a target state to s. Done moves Yank and Hypnosis to Run, Run and Attack
 * to Die, and Drown and Die to Disable. Yank applies only from IdleBelow. Hypnosis, Attack and
 * Drown apply from Run, and Attack also applies from Yank.
 */
using UnityEngine;

// State machine for Clovis.
class ClovisStateMachine : StateMachine
{
    private const int c_nStates = 8;
    private const int c_nEvents = 5;
    private const int c_nFunctionRepeatCountArraySize = 18;

    static EStateMachineState[] s_aeState = new EStateMachineState[c_nStates] // [nState]
    {
        EStateMachineState.IdleBelow,                             // 0
        EStateMachineState.Yank,                             // 1
        EStateMachineState.Run,                             // 2
        EStateMachineState.Hypnosis,                             // 3
        EStateMachineState.Attack,                             // 4
        EStateMachineState.Drown,                             // 5
        EStateMachineState.Die,                             // 6
        EStateMachineState.Disable                             // 7
    };
    static EStateMachineEvent[] s_aeEvent = new EStateMachineEvent[c_nEvents] // [nEvent]
    {
        EStateMachineEvent.Done,                           // 0
        EStateMachineEvent.Yank,                           // 1
        EStateMachineEvent.Hypnosis,                        // 2
        EStateMachineEvent.Attack,                           // 3
        EStateMachineEvent.Drown                             // 4
    };
    /// <summary>
    /// Offset of each event's runs within the two tables below; one event's runs end where the next
    /// event's begin. Each event's run counts add up to the 8 states, for example Done gives
    /// 1+1+1+1+1+2+1. Example: Done in Hypnosis starts at offset 0, where runs of 1, 1 and 1 cover
    /// IdleBelow, Yank and Run. It then lands on the fourth run, whose function index 0 selects
    /// vFunction0000 and Run.
    /// </summary>
    static int[] s_anFunctionRepeatCountStart = new int[c_nEvents] // [nEvent]
    {
        0,                              // 0: Done
        7,                              // 1: Yank
        9,                              // 2: Hypnosis
        12,                             // 3: Attack
        15                              // 4: Drown
    };
    // Number of consecutive states that share one function index, per event.
    static int[] s_anFunctionRepeatCount = new int[c_nFunctionRepeatCountArraySize] // [nIndex]
    {
        1, 1, 1, 1, 1, 2, 1,    // Done:     IdleBelow | Yank | Run | Hypnosis | Attack | Drown, Die | Disable
        1, 7,                   // Yank:     IdleBelow | rest
        2, 1, 5,                // Hypnosis: IdleBelow, Yank | Run | rest
        1, 2, 5,                // Attack:   IdleBelow | Yank, Run | rest
        2, 1, 5                 // Drown:    IdleBelow, Yank | Run | rest
    };

    // Function index for each run of states above; -1 ignores the event.
    static int[] s_anFunctionIndex = new int[c_nFunctionRepeatCountArraySize] // [nIndex]
    {
        -1, 0, 1, 0, 1, 2, -1,  // Done
        3, -1,                  // Yank
        -1, 4, -1,              // Hypnosis
        -1, 5, -1,              // Attack
        -1, 6, -1               // Drown
    };

    protected override void Awake()
    {
        base.Awake();
        
        m_nStates = c_nStates;
        // The static arrays are assigned by reference, so every Clovis instance shares the same
        // tables, and changing an element affects all of them.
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
        // Indices outside 0 to 6 match no case and do nothing.
        switch (nIndex)
        {
            case 0: vFunction0000(); break;
            case 1: vFunction0001(); break;
            case 2: vFunction0002(); break;
            case 3: vFunction0003(); break;
            case 4: vFunction0004(); break;
            case 5: vFunction0005(); break;
            case 6: vFunction0006(); break;
        }
    }
    private void vFunction0000() { s(EStateMachineState.Run); }
    private void vFunction0001() { s(EStateMachineState.Die); }
    private void vFunction0002() { s(EStateMachineState.Disable); }
    private void vFunction0003() { s(EStateMachineState.Yank); }
    private void vFunction0004() { s(EStateMachineState.Hypnosis); }
    private void vFunction0005() { s(EStateMachineState.Attack); }
    private void vFunction0006() { s(EStateMachineState.Drown); }
}
