using UnityEngine;

/// <summary>
/// Base of the table-driven state machines. A subclass assigns the tables in its Awake, after base.Awake(): the states
/// (the first is the one vBegin enters), the events, and for each event, starting at m_anFunctionRepeatCountStart[event],
/// runs of m_anFunctionRepeatCount[k] consecutive states (in m_aeState order) that share m_anFunctionIndex[k]: -1 ignores
/// the event in those states, any other value is passed to vCallFunction, whose function changes state with s().
/// A change of state stops the update coroutine the old state set, calls the owner's vStateExit for the old state,
/// makes the new one current, then calls the owner's vStateInit for it; going to the current state does the same.
/// Events are ignored until vBegin, and again once the object is disabled, until the next vBegin.
/// </summary>
public abstract class StateMachine : MonoBehaviour
{
	protected int m_nStates;
	protected EStateMachineState[] m_aeState;
	protected int m_nEvents;
	protected EStateMachineEvent[] m_aeEvent;
	protected int[] m_anFunctionRepeatCountStart;
	protected int m_nFunctionRepeatCountArraySize;
	protected int[] m_anFunctionRepeatCount;
	protected int[] m_anFunctionIndex;

	private IStateMachineOwner m_poOwner;
	// Update coroutines are the owner's methods, started and stopped by name on it.
	private MonoBehaviour m_poOwnerBehaviour;
	private bool m_bBegun;
	private EStateMachineState m_eCurrentState;
	private int m_nStateStartFrame;
	private string m_szStateUpdateCoroutine;

	// The owner may set itself before this runs, and the tables are assigned after it, so it touches neither.
	protected virtual void Awake()
	{
	}

	void OnDisable()
	{
		// Unity stops the object's coroutines on disable; a pooled object starts again with vBegin.
		m_bBegun = false;
		m_szStateUpdateCoroutine = null;
	}

	protected abstract void vCallFunction(int nIndex);

	public void vSetOwner(IStateMachineOwner poOwner, MonoBehaviour poOwnerBehaviour)
	{
		m_poOwner = poOwner;
		m_poOwnerBehaviour = poOwnerBehaviour;
	}

	/// <summary>
	/// Enters the first state, whatever the current one, without calling vStateExit.
	/// </summary>
	public void vBegin()
	{
		vStopStateUpdateCoroutine();
		m_bBegun = true;
		vEnterState(m_aeState[0]);
	}

	/// <summary>
	/// Runs the current state's function for the event; false when the event is ignored.
	/// </summary>
	public bool bProcessEvent(EStateMachineEvent eEvent)
	{
		int nFunctionIndex = nGetFunctionIndex(eEvent);
		if (nFunctionIndex < 0)
		{
			return false;
		}
		vCallFunction(nFunctionIndex);
		return true;
	}

	public EStateMachineState eGetCurrentState()
	{
		return m_eCurrentState;
	}

	/// <summary>
	/// Starts the owner's coroutine of that name as the current state's update; it is stopped when the state changes.
	/// </summary>
	public void vSetStateUpdateCoroutine(string szCoroutine)
	{
		// Recorded before the start, because the coroutine's first step runs at once and may change state.
		m_szStateUpdateCoroutine = szCoroutine;
		m_poOwnerBehaviour.StartCoroutine(szCoroutine);
	}

	public bool bStateHasEvent(EStateMachineEvent eEvent)
	{
		return nGetFunctionIndex(eEvent) >= 0;
	}

	public int nGetFramesInState()
	{
		return Time.frameCount - m_nStateStartFrame;
	}

	protected void s(EStateMachineState eState)
	{
		vStopStateUpdateCoroutine();
		m_poOwner.vStateExit(m_eCurrentState);
		vEnterState(eState);
	}

	private void vEnterState(EStateMachineState eState)
	{
		m_eCurrentState = eState;
		m_nStateStartFrame = Time.frameCount;
		m_poOwner.vStateInit(eState);
	}

	private void vStopStateUpdateCoroutine()
	{
		if (m_szStateUpdateCoroutine != null)
		{
			m_poOwnerBehaviour.StopCoroutine(m_szStateUpdateCoroutine);
			m_szStateUpdateCoroutine = null;
		}
	}

	/// <summary>
	/// The function index of the run that covers the current state in the event's runs; -1 when the event is ignored,
	/// is not in the table, or the machine has not begun.
	/// </summary>
	private int nGetFunctionIndex(EStateMachineEvent eEvent)
	{
		if (!m_bBegun)
		{
			return -1;
		}
		int nEvent = 0;
		while (nEvent < m_nEvents && m_aeEvent[nEvent] != eEvent)
		{
			++nEvent;
		}
		if (nEvent >= m_nEvents)
		{
			return -1;
		}
		int nState = 0;
		while (nState < m_nStates && m_aeState[nState] != m_eCurrentState)
		{
			++nState;
		}
		int nEnd = (nEvent + 1 < m_nEvents) ? m_anFunctionRepeatCountStart[nEvent + 1] : m_nFunctionRepeatCountArraySize;
		int nStatesCovered = 0;
		for (int nRun = m_anFunctionRepeatCountStart[nEvent]; nRun < nEnd; ++nRun)
		{
			nStatesCovered += m_anFunctionRepeatCount[nRun];
			if (nState < nStatesCovered)
			{
				return m_anFunctionIndex[nRun];
			}
		}
		return -1;
	}
}
