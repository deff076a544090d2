// Stand-in for Unity 4's UnityEngine.Object: named engine object whose destroyed state compares equal to null.
namespace UnityEngine
{
	public class Object
	{
		private static int s_nNextId = 1;

		// Properties, not fields: reflection over a game class (its save file) sees none of the engine's own state.
		internal bool m_bDestroyed { get; set; }
		private int m_nInstanceId = s_nNextId++;
		private string m_szName = "";

		public virtual string name
		{
			get { return m_szName; }
			set { m_szName = value; }
		}

		// Member-wise copy with its own identity (Instantiate of assets that are not GameObjects).
		internal Object poShallowCopy()
		{
			Object poCopy = (Object)MemberwiseClone();
			poCopy.m_nInstanceId = s_nNextId++;
			return poCopy;
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		public override bool Equals(object poOther)
		{
			Object poObject = poOther as Object;
			if (poOther != null && ReferenceEquals(poObject, null))
			{
				return false;
			}
			return this == poObject;
		}

		public override int GetHashCode()
		{
			return m_nInstanceId;
		}

		// A destroyed object is "null" to the game, as in Unity.
		private static bool bIsNull(Object poObject)
		{
			return ReferenceEquals(poObject, null) || poObject.m_bDestroyed;
		}

		public static implicit operator bool(Object poObject)
		{
			return !bIsNull(poObject);
		}

		public static bool operator ==(Object poA, Object poB)
		{
			bool bNullA = bIsNull(poA);
			bool bNullB = bIsNull(poB);
			if (bNullA || bNullB)
			{
				return bNullA && bNullB;
			}
			return ReferenceEquals(poA, poB);
		}

		public static bool operator !=(Object poA, Object poB)
		{
			return !(poA == poB);
		}

		public static Object Instantiate(Object poOriginal)
		{
			return ObjectCopier.poInstantiate(poOriginal);
		}

		public static void Destroy(Object poObject)
		{
			Engine.vQueueDestroy(poObject, 0f);
		}

		public static void DestroyObject(Object poObject)
		{
			Engine.vQueueDestroy(poObject, 0f);
		}

		// Scenes are never unloaded here (LoadLevel adds), so nothing to protect.
		public static void DontDestroyOnLoad(Object poObject)
		{
		}

		// The live components of a type on active objects (the host lists labels with it).
		public static Object[] FindObjectsOfType(System.Type oType)
		{
			return Engine.ListActive<Component>().FindAll(poComponent => oType.IsInstanceOfType(poComponent)).ToArray();
		}
	}
}
