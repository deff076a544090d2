// Stand-in for Unity 4's UnityEngine.GameObject: a named node owning a Transform and components, with activation.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> m_listComponents = new List<Component>();
		internal bool m_bActiveSelf = true;
		internal bool m_bPrefab;
		internal bool m_bDying;
		private Transform m_poTransform;

		/// <summary>
		/// A plain field in this stub, so any int is kept; Unity's layer property rejects a value
		/// outside 0 to 31 with an error.
		/// </summary>
		public int layer;
		/// <summary>
		/// Any string is accepted here; in Unity, setting a tag that is not defined in the project
		/// throws.
		/// </summary>
		public string tag = "Untagged";

		public GameObject(string szName)
		{
			name = szName;
			m_poTransform = new Transform();
			vAttach(m_poTransform);
			Engine.s_listObjects.Add(this);
		}

		public Transform transform { get { return m_poTransform; } }

		public Animation animation { get { return GetComponent<Animation>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		// ---- activation ----

		public bool activeSelf { get { return m_bActiveSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				if (m_bDestroyed || m_bDying || m_bPrefab || !m_bActiveSelf)
				{
					return false;
				}
				Transform poParent = m_poTransform.parent;
				return ReferenceEquals(poParent, null) || poParent.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool bActive)
		{
			if (m_bActiveSelf == bActive)
			{
				return;
			}
			bool bWasActive = activeInHierarchy;
			m_bActiveSelf = bActive;
			if (activeInHierarchy != bWasActive)
			{
				vPropagateActive(!bWasActive);
			}
		}

		// This object's activeInHierarchy just became bActive: tell its components, then its active children.
		internal void vPropagateActive(bool bActive)
		{
			foreach (Component poComponent in m_listComponents.ToArray())
			{
				if (activeInHierarchy != bActive)
				{
					return;
				}
				if (bActive)
				{
					Engine.vActivate(poComponent);
				}
				else
				{
					Engine.vDeactivate(poComponent);
				}
			}
			foreach (Transform poChild in m_poTransform.m_listChildren.ToArray())
			{
				if (poChild.gameObject.m_bActiveSelf && activeInHierarchy == bActive && ReferenceEquals(poChild.parent, m_poTransform))
				{
					poChild.gameObject.vPropagateActive(bActive);
				}
			}
		}

		// ---- components ----

		internal void vAttach(Component poComponent)
		{
			poComponent.m_poGameObject = this;
			m_listComponents.Add(poComponent);
			Engine.s_listComponents.Add(poComponent);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type oType)
		{
			foreach (RequireComponent poRequire in oType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (Type oRequired in new Type[] { poRequire.m_Type0, poRequire.m_Type1, poRequire.m_Type2 })
				{
					if (oRequired != null && GetComponent(oRequired) == null)
					{
						AddComponent(oRequired);
					}
				}
			}
			Component poComponent = (Component)Activator.CreateInstance(oType, true);
			vAttach(poComponent);
			if (activeInHierarchy)
			{
				Engine.vActivate(poComponent);
			}
			return poComponent;
		}

		public Component GetComponent(Type oType)
		{
			foreach (Component poComponent in m_listComponents)
			{
				if (!poComponent.m_bDestroyed && oType.IsInstanceOfType(poComponent))
				{
					return poComponent;
				}
			}
			return null;
		}

		public T GetComponent<T>() where T : Component
		{
			return GetComponent(typeof(T)) as T;
		}

		public Component[] GetComponents(Type oType)
		{
			List<Component> listFound = new List<Component>();
			vCollect(oType, false, false, listFound);
			return listFound.ToArray();
		}

		public T[] GetComponents<T>() where T : Component
		{
			return aConvert<T>(GetComponents(typeof(T)));
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			return poFindInChildren(typeof(T), false) as T;
		}

		public T GetComponentInChildren<T>(bool bIncludeInactive) where T : Component
		{
			return poFindInChildren(typeof(T), bIncludeInactive) as T;
		}

		public Component[] GetComponentsInChildren(Type oType, bool bIncludeInactive)
		{
			List<Component> listFound = new List<Component>();
			vCollect(oType, true, bIncludeInactive, listFound);
			return listFound.ToArray();
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			return aConvert<T>(GetComponentsInChildren(typeof(T), false));
		}

		public T[] GetComponentsInChildren<T>(bool bIncludeInactive) where T : Component
		{
			return aConvert<T>(GetComponentsInChildren(typeof(T), bIncludeInactive));
		}

		private Component poFindInChildren(Type oType, bool bIncludeInactive)
		{
			if (!bIncludeInactive && !activeInHierarchy)
			{
				return null;
			}
			Component poFound = GetComponent(oType);
			if (poFound != null)
			{
				return poFound;
			}
			foreach (Transform poChild in m_poTransform.m_listChildren)
			{
				poFound = poChild.gameObject.poFindInChildren(oType, bIncludeInactive);
				if (poFound != null)
				{
					return poFound;
				}
			}
			return null;
		}

		private void vCollect(Type oType, bool bRecurse, bool bIncludeInactive, List<Component> listFound)
		{
			if (bRecurse && !bIncludeInactive && !activeInHierarchy)
			{
				return;
			}
			foreach (Component poComponent in m_listComponents)
			{
				if (!poComponent.m_bDestroyed && oType.IsInstanceOfType(poComponent))
				{
					listFound.Add(poComponent);
				}
			}
			if (bRecurse)
			{
				foreach (Transform poChild in m_poTransform.m_listChildren)
				{
					poChild.gameObject.vCollect(oType, true, bIncludeInactive, listFound);
				}
			}
		}

		private static T[] aConvert<T>(Component[] apoComponents) where T : Component
		{
			T[] apoResult = new T[apoComponents.Length];
			for (int nIndex = 0; nIndex < apoComponents.Length; nIndex++)
			{
				apoResult[nIndex] = (T)apoComponents[nIndex];
			}
			return apoResult;
		}

		// ---- messages ----

		public void SendMessage(string szMethod)
		{
			Engine.vSendMessage(this, szMethod, null, false, SendMessageOptions.RequireReceiver, 0);
		}

		public void SendMessage(string szMethod, object poValue)
		{
			Engine.vSendMessage(this, szMethod, poValue, true, SendMessageOptions.RequireReceiver, 0);
		}

		public void SendMessage(string szMethod, SendMessageOptions eOptions)
		{
			Engine.vSendMessage(this, szMethod, null, false, eOptions, 0);
		}

		public void SendMessage(string szMethod, object poValue, SendMessageOptions eOptions)
		{
			Engine.vSendMessage(this, szMethod, poValue, true, eOptions, 0);
		}

		public void SendMessageUpwards(string szMethod, object poValue)
		{
			Engine.vSendMessage(this, szMethod, poValue, true, SendMessageOptions.RequireReceiver, -1);
		}

		// ---- lookup ----

		// Active objects only. "a/b" walks a path from any object named "a"; "/a/b" starts at a root named "a".
		public static GameObject Find(string szName)
		{
			bool bFromRoot = szName.StartsWith("/");
			string szPath = bFromRoot ? szName.Substring(1) : szName;
			int nSlash = szPath.IndexOf('/');
			string szFirst = nSlash < 0 ? szPath : szPath.Substring(0, nSlash);
			foreach (GameObject poObject in Engine.s_listObjects)
			{
				if (poObject.m_bDestroyed || poObject.name != szFirst || (bFromRoot && !ReferenceEquals(poObject.transform.parent, null)))
				{
					continue;
				}
				Transform poFound = nSlash < 0 ? poObject.transform : poObject.transform.Find(szPath.Substring(nSlash + 1));
				if (poFound != null && poFound.gameObject.activeInHierarchy)
				{
					return poFound.gameObject;
				}
			}
			return null;
		}
	}
}
