// Stand-in for the Unity engine (UnityEngine): Cloner, the copying behind Object.Instantiate (serialized fields, inner references remapped).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Cloner
	{
		private const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static Object Instantiate(Object original, bool place, Vector3 position, Quaternion rotation)
		{
			if (Object.IsNull(original))
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject srcRoot = original as GameObject;
			Component srcComponent = original as Component;
			if (ReferenceEquals(srcRoot, null) && ReferenceEquals(srcComponent, null))
			{
				Object copy = original.ShallowClone();
				Dictionary<object, object> none = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
				CopyFields(original, copy, typeof(Object), none, true);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			if (ReferenceEquals(srcRoot, null))
			{
				srcRoot = srcComponent.gameObject;
			}

			List<GameObject> tree = new List<GameObject>();
			srcRoot.CollectTree(tree);
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<GameObject> clones = new List<GameObject>();
			bool wasBuilding = Engine.buildingTemplate;
			Engine.buildingTemplate = false;
			try
			{
				for (int i = 0; i < tree.Count; i++)
				{
					GameObject src = tree[i];
					GameObject dst = new GameObject(src.name);
					dst.tag = src.tag;
					dst.layer = src.layer;
					dst.m_ActiveSelf = src.m_ActiveSelf;
					map[src] = dst;
					map[src.transform] = dst.transform;
					clones.Add(dst);
					Transform st = src.transform;
					Transform dt = dst.transform;
					if (i > 0)
					{
						Transform parent = (Transform)map[st.m_Parent];
						dt.m_Parent = parent;
						parent.children.Add(dt);
					}
					dt.m_LocalPosition = st.m_LocalPosition;
					dt.m_LocalRotation = st.m_LocalRotation;
					dt.m_LocalScale = st.m_LocalScale;
					for (int j = 0; j < src.components.Count; j++)
					{
						Component sc = src.components[j];
						if (sc is Transform || sc.destroyed)
						{
							continue;
						}
						Component dc = (Component)Activator.CreateInstance(sc.GetType(), true);
						dst.AttachComponent(dc);
						map[sc] = dc;
					}
				}
			}
			finally
			{
				Engine.buildingTemplate = wasBuilding;
			}

			GameObject root = clones[0];
			root.name = srcRoot.name + "(Clone)";
			if (place)
			{
				root.transform.m_LocalPosition = position;
				root.transform.m_LocalRotation = rotation;
			}
			else
			{
				root.transform.m_LocalPosition = srcRoot.transform.position;
				root.transform.m_LocalRotation = srcRoot.transform.rotation;
			}

			for (int i = 0; i < tree.Count; i++)
			{
				List<Component> comps = tree[i].components;
				for (int j = 0; j < comps.Count; j++)
				{
					Component sc = comps[j];
					object dc;
					if (sc is Transform || !map.TryGetValue(sc, out dc))
					{
						continue;
					}
					Behaviour sb = sc as Behaviour;
					if (!ReferenceEquals(sb, null))
					{
						((Behaviour)dc).m_Enabled = sb.m_Enabled;
					}
					CopyFields(sc, dc, typeof(MonoBehaviour), map, false);
				}
			}

			for (int i = 0; i < clones.Count; i++)
			{
				if (!clones[i].destroyed && clones[i].activeInHierarchy)
				{
					Engine.Activate(clones[i]);
				}
			}
			return (Object)map[original];
		}

		private static bool IsEngineType(Type t)
		{
			return t.Namespace == "UnityEngine";
		}

		// Copies the fields declared below stopAt. Engine types (UnityEngine) copy all their fields but
		// [NonSerialized] ones; scripts copy what Unity serializes: public or [SerializeField] fields of
		// serializable types (and auto-property backing fields).
		internal static void CopyFields(object src, object dst, Type stopAt, Dictionary<object, object> map, bool allFields)
		{
			for (Type t = src.GetType(); t != null && t != stopAt && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				bool engine = allFields || IsEngineType(t);
				FieldInfo[] fields = t.GetFields(Fields);
				for (int i = 0; i < fields.Length; i++)
				{
					FieldInfo f = fields[i];
					if (f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType))
					{
						continue;
					}
					if (!engine && !IsSerialized(f))
					{
						continue;
					}
					f.SetValue(dst, CopyValue(f.GetValue(src), map, engine));
				}
			}
		}

		internal static bool IsSerialized(FieldInfo f)
		{
			if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false))
			{
				return false;
			}
			bool marked = f.IsPublic || f.Name.EndsWith("k__BackingField");
			if (!marked)
			{
				object[] attrs = f.GetCustomAttributes(false);
				for (int i = 0; i < attrs.Length; i++)
				{
					if (attrs[i].GetType().Name == "SerializeField")
					{
						marked = true;
					}
				}
			}
			return marked && IsSerializableType(f.FieldType);
		}

		private static bool IsSerializableType(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType)
			{
				return true;
			}
			if (typeof(Object).IsAssignableFrom(t))
			{
				return true;
			}
			if (t.IsArray)
			{
				return IsSerializableType(t.GetElementType());
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				return IsSerializableType(t.GetGenericArguments()[0]);
			}
			if (t.IsInterface || t.IsAbstract || typeof(Delegate).IsAssignableFrom(t))
			{
				return false;
			}
			return IsEngineType(t) || (t.IsDefined(typeof(SerializableAttribute), false) && !t.IsGenericType);
		}

		// Engine objects inside the cloned tree become their clones; outside ones stay shared.
		// Arrays, lists, dictionaries and plain serializable classes are copied.
		private static object CopyValue(object value, Dictionary<object, object> map, bool engine)
		{
			if (value == null || value is string || value.GetType().IsValueType)
			{
				return value;
			}
			object mapped;
			if (value is Object)
			{
				return map.TryGetValue(value, out mapped) ? mapped : value;
			}
			if (value is Delegate)
			{
				return null;
			}
			if (map.TryGetValue(value, out mapped))
			{
				return mapped;
			}
			Type t = value.GetType();
			Array array = value as Array;
			if (array != null)
			{
				Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
				map[value] = copy;
				for (int i = 0; i < array.Length; i++)
				{
					copy.SetValue(CopyValue(array.GetValue(i), map, engine), i);
				}
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)value;
				IList copy = (IList)Activator.CreateInstance(t);
				map[value] = copy;
				for (int i = 0; i < list.Count; i++)
				{
					copy.Add(CopyValue(list[i], map, engine));
				}
				return copy;
			}
			IDictionary dict = value as IDictionary;
			if (dict != null && t.GetConstructor(Type.EmptyTypes) != null)
			{
				IDictionary copy = (IDictionary)Activator.CreateInstance(t);
				map[value] = copy;
				foreach (DictionaryEntry e in dict)
				{
					copy[CopyValue(e.Key, map, engine)] = CopyValue(e.Value, map, engine);
				}
				return copy;
			}
			if (IsEngineType(t) || (t.IsDefined(typeof(SerializableAttribute), false) && !t.IsGenericType))
			{
				object copy = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
					? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
				map[value] = copy;
				CopyFields(value, copy, typeof(object), map, IsEngineType(t));
				return copy;
			}
			return value;
		}
	}
}
