// Stand-in for Unity 4's UnityEngine.Component and Behaviour: parts attached to a GameObject, forwarding to it.
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_poGameObject { get; set; }
		internal bool m_bAwoken { get; set; }
		internal bool m_bEnableCalled { get; set; }
		internal bool m_bStarted { get; set; }

		/// <summary>
		/// Unlike Unity, which throws a MissingReferenceException when gameObject or transform is
		/// read on a destroyed component, this stub checks nothing and still returns the stored
		/// object.
		/// </summary>
		public GameObject gameObject { get { return m_poGameObject; } }
		public Transform transform { get { return m_poGameObject.transform; } }

		public override string name
		{
			get { return m_poGameObject.name; }
			set { m_poGameObject.name = value; }
		}

		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		public Component GetComponent(Type oType) { return m_poGameObject.GetComponent(oType); }
		public T GetComponent<T>() where T : Component { return m_poGameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return m_poGameObject.GetComponentInChildren<T>(); }
		public T GetComponentInChildren<T>(bool bIncludeInactive) where T : Component { return m_poGameObject.GetComponentInChildren<T>(bIncludeInactive); }
		public T[] GetComponentsInChildren<T>() where T : Component { return m_poGameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool bIncludeInactive) where T : Component { return m_poGameObject.GetComponentsInChildren<T>(bIncludeInactive); }

		public void SendMessage(string szMethod) { m_poGameObject.SendMessage(szMethod); }
		public void SendMessage(string szMethod, object poValue) { m_poGameObject.SendMessage(szMethod, poValue); }
	}

	public class Behaviour : Component
	{
		internal bool m_bEnabled { get; set; } = true;

		// Turning a behaviour on or off sends OnEnable/OnDisable when its object is active (coroutines keep running).
		public bool enabled
		{
			get { return m_bEnabled; }
			set
			{
				if (m_bEnabled == value)
				{
					return;
				}
				m_bEnabled = value;
				if (m_bAwoken && !ReferenceEquals(m_poGameObject, null) && m_poGameObject.activeInHierarchy)
				{
					if (value)
					{
						Engine.vEnable(this);
					}
					else
					{
						Engine.vDisable(this);
					}
				}
			}
		}
	}

	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1
	}
}
