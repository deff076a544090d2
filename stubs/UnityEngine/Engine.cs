// Stand-in for the Unity 4 player loop (no Unity counterpart): the frame loop the host drives, the scene and object
// registries, lifecycle and message delivery by reflection, coroutines and deferred destruction.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static float s_fFrameStep = 1f / 30f;
		// Exceptions thrown by game code (logged, then the frame goes on, as in Unity).
		public static int s_nExceptionCount;

		internal static List<GameObject> s_listObjects = new List<GameObject>();
		internal static List<Component> s_listComponents = new List<Component>();
		internal static List<Coroutine> s_listCoroutines = new List<Coroutine>();
		private static List<KeyValuePair<Object, float>> s_listDestroy = new List<KeyValuePair<Object, float>>();
		private static Dictionary<string, Action> s_dictScenes = new Dictionary<string, Action>();
		private static List<KeyValuePair<string, AsyncOperation>> s_listLoads = new List<KeyValuePair<string, AsyncOperation>>();
		private static Dictionary<(Type, string, bool), MethodInfo> s_dictMethods = new Dictionary<(Type, string, bool), MethodInfo>();
		private const float c_fTimeEpsilon = 1e-4f;

		// ---- host API ----

		public static void vRegisterScene(string szName, Action fnBuild)
		{
			s_dictScenes[szName] = fnBuild;
		}

		public static void vRunFrame()
		{
			vLoadPendingScenes();
			Input.vPromote();
			vStartComponents();
			// Physics steps exactly once per frame here, always before Update; Unity's
			// fixed-timestep loop may run physics zero, one or several times in a frame.
			Physics.vStep();
			vCallAll("Update");
			vResumeCoroutines();
			Animation.vStepAll(Time.deltaTime);
			AudioSource.vStepAll(s_fFrameStep);
			vCallAll("LateUpdate");
			vEndOfFrame();
			Time.vAdvance();
		}

		// The application's focus or pause change (OnApplicationFocus / OnApplicationPause): sent to every behaviour on an
		// active object, enabled or not, as the player does.
		public static void vSendApplicationMessage(string szMessage, bool bValue)
		{
			foreach (Component poComponent in s_listComponents.ToArray())
			{
				if (poComponent is MonoBehaviour && !poComponent.m_bDestroyed && poComponent.m_poGameObject.activeInHierarchy)
				{
					MethodInfo poMethod = poFindMethod(poComponent.GetType(), szMessage, true);
					if (poMethod != null)
					{
						poInvoke(poComponent, poMethod, new object[] { bValue });
					}
				}
			}
		}

		// For tests: forget every object (no callbacks) and every pending thing; scene builders stay registered.
		public static void vReset()
		{
			foreach (GameObject poObject in s_listObjects)
			{
				poObject.m_bDestroyed = true;
			}
			foreach (Component poComponent in s_listComponents)
			{
				poComponent.m_bDestroyed = true;
			}
			s_listObjects.Clear();
			s_listComponents.Clear();
			s_listCoroutines.Clear();
			s_listDestroy.Clear();
			s_listLoads.Clear();
			s_nExceptionCount = 0;
			Input.vReset();
			Resources.vReset();
			Time.vReset();
			PlayerPrefs.vReload();
			Random.vReset();
			Screen.vReset();
			EngineSystems.vReset();
		}

		// Turns a built tree into a prefab: out of the scene (no messages, not found), but copied active by Instantiate.
		public static void vMakePrefab(GameObject poRoot)
		{
			bool bWasActive = poRoot.activeInHierarchy;
			poRoot.m_bPrefab = true;
			if (bWasActive)
			{
				poRoot.vPropagateActive(false);
			}
		}

		internal static List<T> ListActive<T>() where T : Component
		{
			List<T> listActive = new List<T>();
			foreach (Component poComponent in s_listComponents)
			{
				T poTyped = poComponent as T;
				if (poTyped != null && !poComponent.m_bDestroyed && poComponent.m_poGameObject.activeInHierarchy)
				{
					listActive.Add(poTyped);
				}
			}
			return listActive;
		}

		// ---- frame phases ----

		internal static AsyncOperation poQueueLoad(string szName)
		{
			AsyncOperation poOperation = new AsyncOperation();
			s_listLoads.Add(new KeyValuePair<string, AsyncOperation>(szName, poOperation));
			return poOperation;
		}

		private static void vLoadPendingScenes()
		{
			KeyValuePair<string, AsyncOperation>[] aLoads = s_listLoads.ToArray();
			s_listLoads.Clear();
			foreach (KeyValuePair<string, AsyncOperation> kvLoad in aLoads)
			{
				Action fnBuild;
				if (s_dictScenes.TryGetValue(kvLoad.Key, out fnBuild))
				{
					fnBuild();
				}
				else
				{
					Debug.LogError("Level '" + kvLoad.Key + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				}
				// The level is built synchronously inside this phase, so its operation is done in
				// the same frame that processes the load; in Unity an asynchronous load runs in
				// the background and may finish only after further frames.
				kvLoad.Value.isDone = true;
			}
		}

		// Start once, before the first Update, for every enabled behaviour on an active object (new ones included).
		private static void vStartComponents()
		{
			bool bAnyStarted = true;
			for (int nPass = 0; bAnyStarted && nPass < 10; nPass++)
			{
				bAnyStarted = false;
				foreach (Component poComponent in s_listComponents.ToArray())
				{
					if (poComponent.m_bStarted || !poComponent.m_bAwoken || !bIsLive(poComponent))
					{
						continue;
					}
					poComponent.m_bStarted = true;
					bAnyStarted = true;
					MonoBehaviour poBehaviour = poComponent as MonoBehaviour;
					MethodInfo poStart = poBehaviour == null ? null : poFindMethod(poBehaviour.GetType(), "Start", false);
					if (poStart != null)
					{
						IEnumerator poRoutine = poInvoke(poBehaviour, poStart, null) as IEnumerator;
						if (poRoutine != null)
						{
							poStartCoroutine(poBehaviour, poRoutine, null);
						}
					}
				}
			}
		}

		// As Unity, a behaviour enabled during a pass (Update, LateUpdate) is first called by the next frame's pass.
		private static void vCallAll(string szMessage)
		{
			List<Component> listLive = s_listComponents.FindAll(poComponent => poComponent is MonoBehaviour && poComponent.m_bStarted && bIsLive(poComponent));
			foreach (Component poComponent in listLive)
			{
				if (bIsLive(poComponent))
				{
					vCallMessage(poComponent, szMessage);
				}
			}
		}

		private static void vEndOfFrame()
		{
			foreach (Coroutine poCoroutine in s_listCoroutines.ToArray())
			{
				if (!poCoroutine.m_bDone && poCoroutine.m_bEndOfFrame)
				{
					poCoroutine.m_bEndOfFrame = false;
					vStepCoroutine(poCoroutine);
				}
			}
			// Queued destructions run after the end-of-frame coroutines, so those coroutines still
			// see objects destroyed this frame; Unity carries out Destroy before rendering, and
			// WaitForEndOfFrame resumes only after rendering.
			for (int nIndex = 0; nIndex < s_listDestroy.Count; )
			{
				KeyValuePair<Object, float> kvDestroy = s_listDestroy[nIndex];
				if (kvDestroy.Value <= Time.time + c_fTimeEpsilon)
				{
					s_listDestroy.RemoveAt(nIndex);
					vDestroyNow(kvDestroy.Key);
				}
				else
				{
					nIndex++;
				}
			}
			s_listObjects.RemoveAll(poObject => poObject.m_bDestroyed);
			s_listComponents.RemoveAll(poComponent => poComponent.m_bDestroyed);
		}

		// ---- lifecycle ----

		private static bool bIsLive(Component poComponent)
		{
			Behaviour poBehaviour = poComponent as Behaviour;
			return !poComponent.m_bDestroyed && (poBehaviour == null || poBehaviour.m_bEnabled) && poComponent.m_poGameObject.activeInHierarchy;
		}

		// The component's object became active: Awake (first time only), then OnEnable if the behaviour is enabled.
		internal static void vActivate(Component poComponent)
		{
			if (poComponent.m_bDestroyed)
			{
				return;
			}
			if (!poComponent.m_bAwoken)
			{
				poComponent.m_bAwoken = true;
				vCallMessage(poComponent, "Awake");
			}
			if (bIsLive(poComponent))
			{
				vEnable(poComponent);
			}
		}

		internal static void vDeactivate(Component poComponent)
		{
			vDisable(poComponent);
			MonoBehaviour poBehaviour = poComponent as MonoBehaviour;
			if (poBehaviour != null)
			{
				vStopCoroutines(poBehaviour, null);
			}
		}

		internal static void vEnable(Component poComponent)
		{
			if (!poComponent.m_bEnableCalled)
			{
				poComponent.m_bEnableCalled = true;
				vCallMessage(poComponent, "OnEnable");
			}
		}

		internal static void vDisable(Component poComponent)
		{
			if (poComponent.m_bEnableCalled)
			{
				poComponent.m_bEnableCalled = false;
				vCallMessage(poComponent, "OnDisable");
			}
		}

		// ---- destruction ----

		internal static void vQueueDestroy(Object poObject, float fDelay)
		{
			// A prefab (an asset, e.g. from Resources.Load) is not destroyed, as in Unity.
			GameObject poPrefab = poObject as GameObject;
			if (!ReferenceEquals(poPrefab, null) && poPrefab.m_bPrefab)
			{
				Debug.LogError("Destroying assets is not permitted to avoid data loss.");
				return;
			}
			if (!ReferenceEquals(poObject, null) && !poObject.m_bDestroyed)
			{
				s_listDestroy.Add(new KeyValuePair<Object, float>(poObject, Time.time + fDelay));
			}
		}

		internal static void vDestroyNow(Object poObject)
		{
			if (ReferenceEquals(poObject, null) || poObject.m_bDestroyed)
			{
				return;
			}
			GameObject poGameObject = poObject as GameObject;
			Component poComponent = poObject as Component;
			if (poGameObject != null)
			{
				if (poGameObject.m_bDying)
				{
					return;
				}
				bool bWasActive = poGameObject.activeInHierarchy;
				poGameObject.m_bDying = true;
				if (bWasActive)
				{
					poGameObject.vPropagateActive(false);
				}
				vDestroyTree(poGameObject);
				Transform poParent = poGameObject.transform.parent;
				if (!ReferenceEquals(poParent, null))
				{
					poParent.m_listChildren.Remove(poGameObject.transform);
				}
			}
			else if (poComponent != null)
			{
				if (poComponent is Transform)
				{
					Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
					return;
				}
				vDeactivate(poComponent);
				vDestroyComponent(poComponent);
				poComponent.m_poGameObject.m_listComponents.Remove(poComponent);
			}
			else
			{
				poObject.m_bDestroyed = true;
			}
		}

		private static void vDestroyTree(GameObject poGameObject)
		{
			foreach (Component poComponent in poGameObject.m_listComponents.ToArray())
			{
				vDestroyComponent(poComponent);
			}
			foreach (Transform poChild in poGameObject.transform.m_listChildren.ToArray())
			{
				vDestroyTree(poChild.gameObject);
			}
			poGameObject.m_bDestroyed = true;
		}

		private static void vDestroyComponent(Component poComponent)
		{
			if (poComponent.m_bAwoken)
			{
				vCallMessage(poComponent, "OnDestroy");
			}
			MonoBehaviour poBehaviour = poComponent as MonoBehaviour;
			if (poBehaviour != null)
			{
				vStopCoroutines(poBehaviour, null);
			}
			poComponent.m_bDestroyed = true;
		}

		// ---- messages (reflection, any access, cached per type) ----

		// With a value: a 1-parameter method, else a parameterless one. Without: a parameterless one. Any access; the
		// most derived class wins.
		internal static MethodInfo poFindMethod(Type oType, string szName, bool bWithValue)
		{
			MethodInfo poFound;
			if (s_dictMethods.TryGetValue((oType, szName, bWithValue), out poFound))
			{
				return poFound;
			}
			MethodInfo poFallback = null;
			for (Type oClass = oType; poFound == null && oClass != null && oClass != typeof(MonoBehaviour); oClass = oClass.BaseType)
			{
				foreach (MethodInfo poMethod in oClass.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (poMethod.Name != szName || poMethod.IsGenericMethodDefinition)
					{
						continue;
					}
					int nParams = poMethod.GetParameters().Length;
					if (nParams == (bWithValue ? 1 : 0))
					{
						poFound = poMethod;
						break;
					}
					if (nParams == 0 && poFallback == null)
					{
						poFallback = poMethod;
					}
				}
			}
			poFound = poFound ?? poFallback;
			s_dictMethods[(oType, szName, bWithValue)] = poFound;
			return poFound;
		}

		// Calls a message method, giving poValue when it takes a parameter; exceptions are logged.
		internal static object poCall(object poTarget, MethodInfo poMethod, object poValue)
		{
			return poInvoke(poTarget, poMethod, poMethod.GetParameters().Length == 1 ? new object[] { poValue } : null);
		}

		private static object poInvoke(object poTarget, MethodInfo poMethod, object[] aoArgs)
		{
			try
			{
				return poMethod.Invoke(poTarget, aoArgs);
			}
			catch (TargetInvocationException oException)
			{
				vLogException(oException.InnerException);
			}
			catch (ArgumentException oException)
			{
				vLogException(oException);
			}
			return null;
		}

		private static void vLogException(Exception oException)
		{
			s_nExceptionCount++;
			Debug.LogException(oException);
		}

		private static void vCallMessage(Component poComponent, string szMessage)
		{
			Behaviour poBehaviour = poComponent as Behaviour;
			if (poBehaviour != null)
			{
				MethodInfo poMethod = poFindMethod(poBehaviour.GetType(), szMessage, false);
				if (poMethod != null)
				{
					poInvoke(poBehaviour, poMethod, null);
				}
			}
		}

		// nDirection: 0 = the object only, -1 = the object and its parents, 1 = the object and all its children.
		internal static void vSendMessage(GameObject poObject, string szMethod, object poValue, bool bWithValue, SendMessageOptions eOptions, int nDirection)
		{
			bool bReceived = false;
			if (nDirection < 0)
			{
				for (Transform poNode = poObject.transform; !ReferenceEquals(poNode, null); poNode = poNode.parent)
				{
					bReceived |= bDeliver(poNode.gameObject, szMethod, poValue, bWithValue, false);
				}
			}
			else
			{
				bReceived = bDeliver(poObject, szMethod, poValue, bWithValue, nDirection > 0);
			}
			if (!bReceived && eOptions == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + szMethod + " has no receiver!");
			}
		}

		private static bool bDeliver(GameObject poObject, string szMethod, object poValue, bool bWithValue, bool bRecurse)
		{
			if (!poObject.activeInHierarchy)
			{
				return false;
			}
			bool bReceived = false;
			foreach (Component poComponent in poObject.m_listComponents.ToArray())
			{
				MethodInfo poMethod = poComponent is MonoBehaviour && !poComponent.m_bDestroyed ? poFindMethod(poComponent.GetType(), szMethod, bWithValue) : null;
				if (poMethod != null)
				{
					bReceived = true;
					poCall(poComponent, poMethod, poValue);
				}
			}
			if (bRecurse)
			{
				foreach (Transform poChild in poObject.transform.m_listChildren.ToArray())
				{
					bReceived |= bDeliver(poChild.gameObject, szMethod, poValue, bWithValue, true);
				}
			}
			return bReceived;
		}

		// ---- coroutines ----

		internal static Coroutine poStartCoroutine(MonoBehaviour poOwner, IEnumerator poRoutine, string szName)
		{
			if (poRoutine == null)
			{
				return null;
			}
			if (!poOwner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + poOwner.name + "' is inactive!");
				return null;
			}
			Coroutine poCoroutine = new Coroutine(poOwner, poRoutine, szName);
			s_listCoroutines.Add(poCoroutine);
			vStepCoroutine(poCoroutine);
			return poCoroutine;
		}

		// Runs the coroutine to its next yield and records what it waits for.
		private static void vStepCoroutine(Coroutine poCoroutine)
		{
			if (poCoroutine.m_bDone)
			{
				return;
			}
			bool bMore;
			try
			{
				bMore = poCoroutine.m_poRoutine.MoveNext();
			}
			catch (Exception oException)
			{
				vLogException(oException);
				bMore = false;
			}
			if (poCoroutine.m_bDone)
			{
				return;
			}
			if (!bMore)
			{
				poCoroutine.m_bDone = true;
				s_listCoroutines.Remove(poCoroutine);
				foreach (Coroutine poWaiter in poCoroutine.m_listWaiters)
				{
					poWaiter.m_poWaitingOn = null;
					vStepCoroutine(poWaiter);
				}
				return;
			}
			object poYield = poCoroutine.m_poRoutine.Current;
			poCoroutine.m_nResumeFrame = Time.frameCount + 1;
			poCoroutine.m_fResumeTime = 0f;
			poCoroutine.m_bEndOfFrame = poYield is WaitForEndOfFrame;
			poCoroutine.m_poAsync = poYield as AsyncOperation;
			if (poYield is WaitForSeconds)
			{
				poCoroutine.m_fResumeTime = Time.time + ((WaitForSeconds)poYield).m_fSeconds;
			}
			if (poYield is IEnumerator)
			{
				poYield = poStartCoroutine(poCoroutine.m_poOwner, (IEnumerator)poYield, null);
			}
			Coroutine poInner = poYield as Coroutine;
			if (poInner != null && !poInner.m_bDone)
			{
				poCoroutine.m_poWaitingOn = poInner;
				poInner.m_listWaiters.Add(poCoroutine);
			}
		}

		private static void vResumeCoroutines()
		{
			foreach (Coroutine poCoroutine in s_listCoroutines.ToArray())
			{
				if (!poCoroutine.m_bDone && poCoroutine.m_poWaitingOn == null && !poCoroutine.m_bEndOfFrame
					&& Time.frameCount >= poCoroutine.m_nResumeFrame && Time.time + c_fTimeEpsilon >= poCoroutine.m_fResumeTime
					&& (poCoroutine.m_poAsync == null || poCoroutine.m_poAsync.isDone))
				{
					vStepCoroutine(poCoroutine);
				}
			}
		}

		// szName null: all of the owner's coroutines.
		internal static void vStopCoroutines(MonoBehaviour poOwner, string szName)
		{
			foreach (Coroutine poCoroutine in s_listCoroutines)
			{
				if (ReferenceEquals(poCoroutine.m_poOwner, poOwner) && (szName == null || poCoroutine.m_szName == szName))
				{
					poCoroutine.m_bDone = true;
				}
			}
			s_listCoroutines.RemoveAll(poCoroutine => poCoroutine.m_bDone);
		}
	}
}
