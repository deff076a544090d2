// Stand-in for Unity 4's Object.Instantiate machinery (no public Unity counterpart): copies a GameObject tree and its
// components' serialized fields, remapping references that point inside the copied tree.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class ObjectCopier
	{
		private const int c_nMaxDepth = 8;
		private static Dictionary<Type, FieldInfo[]> s_dictFields = new Dictionary<Type, FieldInfo[]>();

		internal static Object poInstantiate(Object poOriginal)
		{
			if (!poOriginal)
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			Component poOriginalComponent = poOriginal as Component;
			GameObject poSource = poOriginalComponent != null ? poOriginalComponent.gameObject : poOriginal as GameObject;
			if (poSource == null)
			{
				// Assets that are not GameObjects or components are cloned member-wise here, so a
				// list or array field is shared with the original. Unity copies their serialized
				// fields, so its clone gets its own.
				Object poAsset = poOriginal.poShallowCopy();
				poAsset.name = poOriginal.name + "(Clone)";
				return poAsset;
			}

			Dictionary<Object, Object> dictCopies = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject poCopy = poCopyTree(poSource, dictCopies);
			foreach (KeyValuePair<Object, Object> kvPair in dictCopies)
			{
				if (kvPair.Key is Component && !(kvPair.Key is Transform))
				{
					vCopyFields(kvPair.Key, kvPair.Value, dictCopies, 0);
				}
			}
			poCopy.name = poSource.name + "(Clone)";
			poCopy.transform.localPosition = poSource.transform.position;
			poCopy.transform.localRotation = poSource.transform.rotation;
			// The copy was built inactive; activating it runs Awake/OnEnable down the tree.
			poCopy.SetActive(poSource.activeSelf);
			return poOriginalComponent != null ? dictCopies[poOriginalComponent] : poCopy;
		}

		// Builds the copy inactive, with fresh components (fields are copied once every copy exists).
		private static GameObject poCopyTree(GameObject poSource, Dictionary<Object, Object> dictCopies)
		{
			GameObject poCopy = new GameObject(poSource.name);
			poCopy.m_bActiveSelf = false;
			poCopy.layer = poSource.layer;
			poCopy.tag = poSource.tag;
			dictCopies[poSource] = poCopy;
			dictCopies[poSource.transform] = poCopy.transform;
			poCopy.transform.m_vecLocalPosition = poSource.transform.m_vecLocalPosition;
			poCopy.transform.m_qLocalRotation = poSource.transform.m_qLocalRotation;
			poCopy.transform.m_vecLocalScale = poSource.transform.m_vecLocalScale;
			foreach (Component poComponent in poSource.m_listComponents)
			{
				if (poComponent is Transform || poComponent.m_bDestroyed)
				{
					continue;
				}
				Component poNew = (Component)Activator.CreateInstance(poComponent.GetType(), true);
				poCopy.vAttach(poNew);
				if (poComponent is Behaviour)
				{
					((Behaviour)poNew).m_bEnabled = ((Behaviour)poComponent).m_bEnabled;
				}
				dictCopies[poComponent] = poNew;
			}
			foreach (Transform poChild in poSource.transform.m_listChildren)
			{
				GameObject poChildCopy = poCopyTree(poChild.gameObject, dictCopies);
				poChildCopy.transform.vSetParent(poCopy.transform, false);
				poChildCopy.m_bActiveSelf = poChild.gameObject.m_bActiveSelf;
			}
			return poCopy;
		}

		// Fields Unity would serialize: public or [SerializeField], not [NonSerialized], readonly or const;
		// the engine's own base classes are left out.
		private static FieldInfo[] apoGetFields(Type oType)
		{
			FieldInfo[] apoFields;
			if (!s_dictFields.TryGetValue(oType, out apoFields))
			{
				List<FieldInfo> listFields = new List<FieldInfo>();
				for (Type oClass = oType; oClass != null && oClass != typeof(object) && oClass != typeof(Object) && oClass != typeof(Component)
					&& oClass != typeof(Behaviour) && oClass != typeof(MonoBehaviour); oClass = oClass.BaseType)
				{
					foreach (FieldInfo poField in oClass.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					{
						if ((poField.IsPublic || poField.IsDefined(typeof(SerializeField), true)) && !poField.IsDefined(typeof(NonSerializedAttribute), false) && !poField.IsInitOnly && !poField.IsLiteral)
						{
							listFields.Add(poField);
						}
					}
				}
				apoFields = listFields.ToArray();
				s_dictFields[oType] = apoFields;
			}
			return apoFields;
		}

		private static void vCopyFields(object poSource, object poTarget, Dictionary<Object, Object> dictCopies, int nDepth)
		{
			foreach (FieldInfo poField in apoGetFields(poSource.GetType()))
			{
				object poCopy;
				if (bCopyValue(poField.GetValue(poSource), dictCopies, nDepth, out poCopy))
				{
					poField.SetValue(poTarget, poCopy);
				}
			}
		}

		// False when Unity would not serialize the value (the copy keeps its own default).
		private static bool bCopyValue(object poValue, Dictionary<Object, Object> dictCopies, int nDepth, out object poCopy)
		{
			poCopy = poValue;
			// A null field stays null in the copy here. Unity's serializer cannot store null for a
			// List, an array or a [Serializable] class field, so its clone gets an empty or
			// default-constructed value instead.
			if (poValue == null)
			{
				return true;
			}
			Object poReference = poValue as Object;
			if (!ReferenceEquals(poReference, null))
			{
				Object poMapped;
				if (dictCopies.TryGetValue(poReference, out poMapped))
				{
					poCopy = poMapped;
				}
				return true;
			}
			Type oType = poValue.GetType();
			if (oType.IsPrimitive || oType.IsEnum || oType == typeof(string) || oType == typeof(decimal))
			{
				return true;
			}
			if (nDepth >= c_nMaxDepth)
			{
				return false;
			}
			if (oType.IsArray && oType.GetArrayRank() == 1)
			{
				Array aSource = (Array)poValue;
				Array aCopy = Array.CreateInstance(oType.GetElementType(), aSource.Length);
				for (int nIndex = 0; nIndex < aSource.Length; nIndex++)
				{
					object poElement;
					if (bCopyValue(aSource.GetValue(nIndex), dictCopies, nDepth + 1, out poElement))
					{
						aCopy.SetValue(poElement, nIndex);
					}
				}
				poCopy = aCopy;
				return true;
			}
			if (oType.IsGenericType && oType.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList listCopy = (IList)Activator.CreateInstance(oType);
				foreach (object poElement in (IList)poValue)
				{
					object poElementCopy;
					listCopy.Add(bCopyValue(poElement, dictCopies, nDepth + 1, out poElementCopy) ? poElementCopy : null);
				}
				poCopy = listCopy;
				return true;
			}
			bool bSerializable = oType.IsDefined(typeof(SerializableAttribute), false);
			if (oType.IsValueType)
			{
				// The boxed value is already a copy; [Serializable] structs get their fields copied deeply in place.
				if (bSerializable)
				{
					vCopyFields(poValue, poValue, dictCopies, nDepth + 1);
				}
				return true;
			}
			if (bSerializable && !oType.IsAbstract && !typeof(Delegate).IsAssignableFrom(oType))
			{
				ConstructorInfo poConstructor = oType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
				poCopy = poConstructor != null ? poConstructor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(oType);
				vCopyFields(poValue, poCopy, dictCopies, nDepth + 1);
				return true;
			}
			return false;
		}
	}
}
