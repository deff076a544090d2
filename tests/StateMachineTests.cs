using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The rules of the table-driven StateMachine base, through LeWurst's own table.
	/// </summary>
	public class StateMachineTests
	{
		private class Owner : MonoBehaviour, IStateMachineOwner
		{
			public List<string> m_aszCalls = new List<string>();

			public void vStateInit(EStateMachineState eState)
			{
				m_aszCalls.Add("init " + eState);
			}

			public void vStateExit(EStateMachineState eState)
			{
				m_aszCalls.Add("exit " + eState);
			}
		}

		[Fact]
		public void TheBaseFollowsItsTable()
		{
			Engine.vReset();
			GameObject poObject = new GameObject("Wurst");
			Owner poOwner = poObject.AddComponent<Owner>();
			LeWurstStateMachine poMachine = poObject.AddComponent<LeWurstStateMachine>();
			poMachine.vSetOwner(poOwner, poOwner);

			// An event before vBegin is ignored.
			Assert.False(poMachine.bProcessEvent(EStateMachineEvent.Swing));
			Assert.Empty(poOwner.m_aszCalls);

			poMachine.vBegin();
			Assert.Equal(EStateMachineState.Idle, poMachine.eGetCurrentState());

			// An event that the state ignores changes nothing.
			Assert.False(poMachine.bProcessEvent(EStateMachineEvent.Done));
			Assert.False(poMachine.bStateHasEvent(EStateMachineEvent.Die));
			Assert.Equal(new[] { "init Idle" }, poOwner.m_aszCalls);

			// Exit of the old state, then the new one is current when its init runs.
			Assert.True(poMachine.bProcessEvent(EStateMachineEvent.Hypnosis));
			Assert.Equal(EStateMachineState.Hypnosis, poMachine.eGetCurrentState());

			// A self-transition runs exit and init again.
			poOwner.m_aszCalls.Clear();
			Assert.True(poMachine.bProcessEvent(EStateMachineEvent.Hypnosis));
			Assert.Equal(new[] { "exit Hypnosis", "init Hypnosis" }, poOwner.m_aszCalls);

			Assert.True(poMachine.bProcessEvent(EStateMachineEvent.WaitForDie));
			Assert.True(poMachine.bProcessEvent(EStateMachineEvent.Die));
			Assert.True(poMachine.bProcessEvent(EStateMachineEvent.Done));
			Assert.Equal(EStateMachineState.Dead, poMachine.eGetCurrentState());

			// vBegin starts again from the first state.
			poMachine.vBegin();
			Assert.Equal(EStateMachineState.Idle, poMachine.eGetCurrentState());
			Assert.True(poMachine.bStateHasEvent(EStateMachineEvent.Swing));
		}
	}
}
