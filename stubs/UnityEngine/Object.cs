// Stand-in for the Unity engine (UnityEngine): Object, the base of every engine object (null rule, Destroy, Instantiate, Find).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		private string m_Name = "";
		internal bool destroyed;
		internal int instanceId = Engine.NextInstanceId();

		public string name
		{
			get
			{
				Component c = this as Component;
				if (c != null && !ReferenceEquals(c.m_GameObject, null))
				{
					return c.m_GameObject.name;
				}
				return m_Name;
			}
			set
			{
				Component c = this as Component;
				if (c != null && !ReferenceEquals(c.m_GameObject, null))
				{
					c.m_GameObject.name = value;
					return;
				}
				m_Name = value;
			}
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		public override bool Equals(object other)
		{
			if (ReferenceEquals(other, null))
			{
				return destroyed;
			}
			Object o = other as Object;
			if (ReferenceEquals(o, null))
			{
				return false;
			}
			return ReferenceEquals(this, o) || (destroyed && o.destroyed);
		}

		public override int GetHashCode()
		{
			return instanceId;
		}

		internal static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a);
			bool bn = IsNull(b);
			if (an || bn)
			{
				return an && bn;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		// Destroy happens at the end of the current frame (after LateUpdate), or after t seconds of game time.
		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj))
			{
				return;
			}
			Engine.QueueDestroy(obj, t);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (IsNull(obj))
			{
				return;
			}
			Engine.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			if (IsNull(target))
			{
				return;
			}
			GameObject go = target as GameObject;
			if (ReferenceEquals(go, null))
			{
				Component c = target as Component;
				if (c != null)
				{
					go = c.gameObject;
				}
			}
			if (!ReferenceEquals(go, null))
			{
				// A component or a child object marks its root object to be kept. Unity logs a
				// warning when the object passed in is not a root object.
				go.transform.root.gameObject.keepOnLoad = true;
			}
		}

		public static Object Instantiate(Object original)
		{
			return Cloner.Instantiate(original, false, Vector3.zero, Quaternion.identity);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Instantiate(original, true, position, rotation);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Cloner.Instantiate(original, false, Vector3.zero, Quaternion.identity);
		}

		// Used by Instantiate for assets (materials, clips…): a field-for-field copy with a new identity.
		internal Object ShallowClone()
		{
			Object copy = (Object)MemberwiseClone();
			copy.instanceId = Engine.NextInstanceId();
			copy.destroyed = false;
			return copy;
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}

		// Components (or GameObjects) of live, active objects; the array's element type is the one asked for.
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			List<GameObject> objects = Engine.liveObjects;
			for (int i = 0; i < objects.Count; i++)
			{
				GameObject go = objects[i];
				if (go.destroyed || !go.activeInHierarchy)
				{
					continue;
				}
				if (type.IsInstanceOfType(go))
				{
					found.Add(go);
					continue;
				}
				List<Component> comps = go.components;
				for (int j = 0; j < comps.Count; j++)
				{
					if (!comps[j].destroyed && type.IsInstanceOfType(comps[j]))
					{
						found.Add(comps[j]);
					}
				}
			}
			Type elementType = typeof(Object).IsAssignableFrom(type) ? type : typeof(Object);
			Object[] result = (Object[])Array.CreateInstance(elementType, found.Count);
			for (int i = 0; i < found.Count; i++)
			{
				result[i] = found[i];
			}
			return result;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return (T[])FindObjectsOfType(typeof(T));
		}
	}
}
