// Stand-in for Unity 4's UnityEngine.Resources and TextAsset: objects registered by the host, else text files found
// in the "Resources" folder next to the program (<path>.txt, .bytes or .csv).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Resources
	{
		private static Dictionary<string, Object> s_dictObjects = new Dictionary<string, Object>();
		private static readonly string[] s_aszExtensions = { ".txt", ".bytes", ".csv" };

		// A GameObject registered here becomes a prefab (Engine.vMakePrefab): out of the scene, copied by Instantiate.
		public static void vRegister(string szPath, Object poObject)
		{
			s_dictObjects[szPath] = poObject;
			GameObject poGameObject = poObject as GameObject;
			if (poGameObject != null)
			{
				Engine.vMakePrefab(poGameObject);
			}
		}

		internal static void vReset()
		{
			s_dictObjects.Clear();
		}

		public static Object Load(string szPath)
		{
			return Load(szPath, typeof(Object));
		}

		// A registered GameObject also answers for a component type it carries (e.g. an atlas prefab).
		public static Object Load(string szPath, Type oType)
		{
			Object poObject;
			if (!s_dictObjects.TryGetValue(szPath, out poObject))
			{
				poObject = poLoadText(szPath);
				if (poObject == null)
				{
					return null;
				}
				s_dictObjects[szPath] = poObject;
			}
			if (oType.IsInstanceOfType(poObject))
			{
				return poObject;
			}
			GameObject poGameObject = poObject as GameObject;
			return poGameObject != null && typeof(Component).IsAssignableFrom(oType) ? poGameObject.GetComponent(oType) : null;
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			AsyncOperation poOperation = new AsyncOperation();
			poOperation.isDone = true;
			return poOperation;
		}

		private static TextAsset poLoadText(string szPath)
		{
			string szBase = Path.Combine(AppContext.BaseDirectory, "Resources", szPath);
			foreach (string szExtension in s_aszExtensions)
			{
				if (File.Exists(szBase + szExtension))
				{
					return new TextAsset(Path.GetFileName(szPath), File.ReadAllBytes(szBase + szExtension));
				}
			}
			return null;
		}
	}

	public class TextAsset : Object
	{
		private byte[] m_abBytes;

		public TextAsset(string szName, byte[] abBytes)
		{
			name = szName;
			m_abBytes = abBytes;
		}

		public byte[] bytes { get { return m_abBytes; } }

		public string text
		{
			get
			{
				string szText = Encoding.UTF8.GetString(m_abBytes);
				return szText.Length > 0 && szText[0] == '\uFEFF' ? szText.Substring(1) : szText;
			}
		}

		public override string ToString()
		{
			return text;
		}
	}
}
