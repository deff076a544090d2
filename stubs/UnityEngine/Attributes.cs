// Stand-in for Unity 4's script attributes: RequireComponent (honoured by AddComponent), SerializeField (honoured by
// Instantiate), and the editor-only ones (AddComponentMenu, HideInInspector) that do nothing here.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;
		public Type m_Type1;
		public Type m_Type2;

		public RequireComponent(Type oType)
		{
			m_Type0 = oType;
		}

		public RequireComponent(Type oType0, Type oType1, Type oType2)
		{
			m_Type0 = oType0;
			m_Type1 = oType1;
			m_Type2 = oType2;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string szMenuName)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}
}
