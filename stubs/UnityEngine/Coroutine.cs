// Stand-in for Unity 4's coroutine types: YieldInstruction, Coroutine, WaitForSeconds, WaitForEndOfFrame and
// AsyncOperation (Engine steps them each frame).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_poOwner;
		internal IEnumerator m_poRoutine;
		internal string m_szName;
		internal bool m_bDone;

		// What the coroutine waits for after its last yield.
		internal int m_nResumeFrame;
		internal float m_fResumeTime;
		internal bool m_bEndOfFrame;
		internal AsyncOperation m_poAsync;
		internal Coroutine m_poWaitingOn;
		internal List<Coroutine> m_listWaiters = new List<Coroutine>();

		internal Coroutine(MonoBehaviour poOwner, IEnumerator poRoutine, string szName)
		{
			m_poOwner = poOwner;
			m_poRoutine = poRoutine;
			m_szName = szName;
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_fSeconds;

		public WaitForSeconds(float fSeconds)
		{
			m_fSeconds = fSeconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}
}
