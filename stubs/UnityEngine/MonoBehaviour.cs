// Stand-in for Unity 4's UnityEngine.MonoBehaviour: game scripts, with coroutines started and stopped through Engine.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator poRoutine)
		{
			return Engine.poStartCoroutine(this, poRoutine, null);
		}

		public Coroutine StartCoroutine(string szMethod)
		{
			return StartCoroutine(szMethod, null);
		}

		// Finds the IEnumerator method by name (any access, 0 or 1 parameter); StopCoroutine(name) can stop it later.
		public Coroutine StartCoroutine(string szMethod, object poValue)
		{
			MethodInfo poMethod = Engine.poFindMethod(GetType(), szMethod, poValue != null);
			if (poMethod == null || !typeof(IEnumerator).IsAssignableFrom(poMethod.ReturnType))
			{
				Debug.LogError("Coroutine '" + szMethod + "' couldn't be started!");
				return null;
			}
			IEnumerator poRoutine = Engine.poCall(this, poMethod, poValue) as IEnumerator;
			return poRoutine == null ? null : Engine.poStartCoroutine(this, poRoutine, szMethod);
		}

		public void StopCoroutine(string szMethod)
		{
			Engine.vStopCoroutines(this, szMethod);
		}

		public void StopAllCoroutines()
		{
			Engine.vStopCoroutines(this, null);
		}
	}
}
