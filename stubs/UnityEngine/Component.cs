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

		public GameObject gameObject { get { return m_poGameObject; } }
		public Transform transform { get { return m_poGameObject.transform; } }

		public override string name
		{
			get { return m_poGameObject.name; }
			set { m_poGameObject.name = value; }
		}

		public string tag
		{
			get { return m_poGameObject.tag; }
			set { m_poGameObject.tag = value; }
		}

		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		public Component GetComponent(Type oType) { return m_poGameObject.GetComponent(oType); }
		public T GetComponent<T>() where T : Component { return m_poGameObject.GetComponent<T>(); }
		public Component[] GetComponents(Type oType) { return m_poGameObject.GetComponents(oType); }
		public T[] GetComponents<T>() where T : Component { return m_poGameObject.GetComponents<T>(); }
		public Component GetComponentInChildren(Type oType) { return m_poGameObject.GetComponentInChildren(oType); }
		public T GetComponentInChildren<T>() where T : Component { return m_poGameObject.GetComponentInChildren<T>(); }
		public T GetComponentInChildren<T>(bool bIncludeInactive) where T : Component { return m_poGameObject.GetComponentInChildren<T>(bIncludeInactive); }
		public Component[] GetComponentsInChildren(Type oType) { return m_poGameObject.GetComponentsInChildren(oType); }
		public Component[] GetComponentsInChildren(Type oType, bool bIncludeInactive) { return m_poGameObject.GetComponentsInChildren(oType, bIncludeInactive); }
		public T[] GetComponentsInChildren<T>() where T : Component { return m_poGameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool bIncludeInactive) where T : Component { return m_poGameObject.GetComponentsInChildren<T>(bIncludeInactive); }
		public Component GetComponentInParent(Type oType) { return m_poGameObject.GetComponentInParent(oType); }
		public T GetComponentInParent<T>() where T : Component { return m_poGameObject.GetComponentInParent<T>(); }

		public void SendMessage(string szMethod) { m_poGameObject.SendMessage(szMethod); }
		public void SendMessage(string szMethod, object poValue) { m_poGameObject.SendMessage(szMethod, poValue); }
		public void SendMessage(string szMethod, SendMessageOptions eOptions) { m_poGameObject.SendMessage(szMethod, eOptions); }
		public void SendMessage(string szMethod, object poValue, SendMessageOptions eOptions) { m_poGameObject.SendMessage(szMethod, poValue, eOptions); }
		public void SendMessageUpwards(string szMethod) { m_poGameObject.SendMessageUpwards(szMethod); }
		public void SendMessageUpwards(string szMethod, object poValue) { m_poGameObject.SendMessageUpwards(szMethod, poValue); }
		public void SendMessageUpwards(string szMethod, SendMessageOptions eOptions) { m_poGameObject.SendMessageUpwards(szMethod, eOptions); }
		public void SendMessageUpwards(string szMethod, object poValue, SendMessageOptions eOptions) { m_poGameObject.SendMessageUpwards(szMethod, poValue, eOptions); }
		public void BroadcastMessage(string szMethod) { m_poGameObject.BroadcastMessage(szMethod); }
		public void BroadcastMessage(string szMethod, object poValue) { m_poGameObject.BroadcastMessage(szMethod, poValue); }
		public void BroadcastMessage(string szMethod, SendMessageOptions eOptions) { m_poGameObject.BroadcastMessage(szMethod, eOptions); }
		public void BroadcastMessage(string szMethod, object poValue, SendMessageOptions eOptions) { m_poGameObject.BroadcastMessage(szMethod, poValue, eOptions); }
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
