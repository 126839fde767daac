// Stand-in for the Unity engine (UnityEngine): GameObject, a node of the scene holding components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// A scene node that, unless it is made while Engine.buildingTemplate is set, joins
	/// Engine.liveObjects, which the static Find methods scan in list order. Its own Transform is
	/// its first component, and the parent links of Transform make up the tree that the activity
	/// checks and the child and parent searches walk. SetActive records which objects in the
	/// subtree are active before and after the change, and calls Engine.Activate or
	/// Engine.Deactivate only for those whose state flipped.
	/// </summary>
	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal Transform m_Transform;
		internal bool m_ActiveSelf = true;
		internal bool keepOnLoad;
		// A template (a prefab loaded by Resources): never awake, never found, never updated.
		internal bool isTemplate;
		private string m_Tag = "Untagged";

		public int layer;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			isTemplate = Engine.buildingTemplate;
			m_Transform = new Transform();
			AttachComponent(m_Transform);
			if (!isTemplate)
			{
				Engine.liveObjects.Add(this);
			}
		}

		public Transform transform
		{
			get { return m_Transform; }
		}

		/// <summary>
		/// In this stub any string can be set as a tag, and FindGameObjectWithTag returns null for
		/// a tag that is not defined; Unity throws a UnityException in both cases.
		/// </summary>
		public string tag
		{
			get { return m_Tag; }
			set { m_Tag = value; }
		}

		public bool CompareTag(string tag)
		{
			return m_Tag == tag;
		}

		public bool activeSelf
		{
			get { return m_ActiveSelf; }
		}

		public bool activeInHierarchy
		{
			get { return !isTemplate && !destroyed && IsActiveInTree(); }
		}

		internal bool IsActiveInTree()
		{
			Transform t = m_Transform;
			while (!ReferenceEquals(t, null))
			{
				if (!t.m_GameObject.m_ActiveSelf)
				{
					return false;
				}
				t = t.m_Parent;
			}
			return true;
		}

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value || destroyed)
			{
				return;
			}
			List<GameObject> tree = new List<GameObject>();
			CollectTree(tree);
			bool[] before = new bool[tree.Count];
			for (int i = 0; i < tree.Count; i++)
			{
				before[i] = tree[i].activeInHierarchy;
			}
			m_ActiveSelf = value;
			for (int i = 0; i < tree.Count; i++)
			{
				GameObject go = tree[i];
				if (go.destroyed || before[i] == go.activeInHierarchy)
				{
					continue;
				}
				if (value)
				{
					Engine.Activate(go);
				}
				else
				{
					Engine.Deactivate(go);
				}
			}
		}

		// This object and all below it, parents before children.
		internal void CollectTree(List<GameObject> list)
		{
			list.Add(this);
			List<Transform> children = m_Transform.children;
			for (int i = 0; i < children.Count; i++)
			{
				children[i].m_GameObject.CollectTree(list);
			}
		}

		internal void AttachComponent(Component c)
		{
			c.m_GameObject = this;
			components.Add(c);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			if (componentType == typeof(Transform))
			{
				return m_Transform;
			}
			// As in Unity, a bare MonoBehaviour or an abstract type is no component that can be added.
			if (componentType.IsAbstract || componentType == typeof(MonoBehaviour))
			{
				Debug.LogError("AddComponent asking for invalid type " + componentType.Name);
				return null;
			}
			object[] required = componentType.GetCustomAttributes(typeof(RequireComponent), true);
			for (int i = 0; i < required.Length; i++)
			{
				RequireComponent r = (RequireComponent)required[i];
				AddRequired(r.m_Type0);
			}
			Component c = (Component)Activator.CreateInstance(componentType, true);
			AttachComponent(c);
			if (activeInHierarchy)
			{
				Engine.AwakeComponent(c);
			}
			return c;
		}

		// RequireComponent: a needed component that is missing is added first.
		private void AddRequired(Type type)
		{
			if (type != null && !type.IsAbstract && GetComponent(type) == null)
			{
				AddComponent(type);
			}
		}

		public Component AddComponent(string className)
		{
			Type type = Engine.FindType(className);
			if (type == null)
			{
				Debug.LogError("AddComponent: class '" + className + "' not found");
				return null;
			}
			return AddComponent(type);
		}

		public Rigidbody rigidbody
		{
			get { return GetComponent<Rigidbody>(); }
		}

		public Collider collider
		{
			get { return GetComponent<Collider>(); }
		}

		public Animation animation
		{
			get { return GetComponent<Animation>(); }
		}

		public AudioSource audio
		{
			get { return GetComponent<AudioSource>(); }
		}

		public Renderer renderer
		{
			get { return GetComponent<Renderer>(); }
		}

		public Camera camera
		{
			get { return GetComponent<Camera>(); }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		// Poses the object as the clip would at the given time; nothing is drawn here, so there is no pose to set.
		public void SampleAnimation(AnimationClip animation, float time)
		{
		}

		public Component GetComponent(Type type)
		{
			for (int i = 0; i < components.Count; i++)
			{
				Component c = components[i];
				if (!c.destroyed && type.IsInstanceOfType(c))
				{
					return c;
				}
			}
			return null;
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		private void CollectComponents(Type type, List<Component> found)
		{
			for (int i = 0; i < components.Count; i++)
			{
				Component c = components[i];
				if (!c.destroyed && type.IsInstanceOfType(c))
				{
					found.Add(c);
				}
			}
		}

		private static T[] ToArray<T>(Type type, List<Component> found)
		{
			Type elementType = typeof(T);
			if (elementType == typeof(Component) && typeof(Component).IsAssignableFrom(type))
			{
				elementType = type;
			}
			Array result = Array.CreateInstance(elementType, found.Count);
			for (int i = 0; i < found.Count; i++)
			{
				result.SetValue(found[i], i);
			}
			return (T[])(object)result;
		}

		// Depth first over this object and its children; only objects that are active count.
		public Component GetComponentInChildren(Type type)
		{
			if (!IsActiveInTree())
			{
				return null;
			}
			Component c = GetComponent(type);
			if (c != null)
			{
				return c;
			}
			List<Transform> children = m_Transform.children;
			for (int i = 0; i < children.Count; i++)
			{
				c = children[i].m_GameObject.GetComponentInChildren(type);
				if (c != null)
				{
					return c;
				}
			}
			return null;
		}

		public T GetComponentInChildren<T>()
		{
			return (T)(object)GetComponentInChildren(typeof(T));
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> found = new List<Component>();
			CollectInChildren(type, includeInactive, found);
			return ToArray<Component>(type, found);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<Component> found = new List<Component>();
			CollectInChildren(typeof(T), includeInactive, found);
			return ToArray<T>(typeof(T), found);
		}

		private void CollectInChildren(Type type, bool includeInactive, List<Component> found)
		{
			if (!includeInactive && !IsActiveInTree())
			{
				return;
			}
			CollectComponents(type, found);
			List<Transform> children = m_Transform.children;
			for (int i = 0; i < children.Count; i++)
			{
				children[i].m_GameObject.CollectInChildren(type, includeInactive, found);
			}
		}

		public Component GetComponentInParent(Type type)
		{
			Transform t = m_Transform;
			while (!ReferenceEquals(t, null))
			{
				Component c = t.m_GameObject.GetComponent(type);
				if (c != null)
				{
					return c;
				}
				t = t.m_Parent;
			}
			return null;
		}

		public T GetComponentInParent<T>()
		{
			return (T)(object)GetComponentInParent(typeof(T));
		}

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value)
		{
			SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		}

		// Calls the method on every component of this object that has it; inactive objects get nothing.
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = activeInHierarchy && Engine.SendToObject(this, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!", this);
			}
		}

		// A name, or a path "a/b/c" ("/a/b" starts at a root object); active objects only.
		public static GameObject Find(string name)
		{
			if (name == null)
			{
				return null;
			}
			bool fromRoot = name.StartsWith("/");
			string[] parts = (fromRoot ? name.Substring(1) : name).Split('/');
			string last = parts[parts.Length - 1];
			List<GameObject> objects = Engine.liveObjects;
			for (int i = 0; i < objects.Count; i++)
			{
				GameObject go = objects[i];
				if (go.destroyed || go.name != last || !go.activeInHierarchy)
				{
					continue;
				}
				Transform t = go.m_Transform;
				bool match = true;
				for (int p = parts.Length - 2; p >= 0; p--)
				{
					t = t.m_Parent;
					if (ReferenceEquals(t, null) || t.m_GameObject.name != parts[p])
					{
						match = false;
						break;
					}
				}
				if (match && fromRoot && !ReferenceEquals(t.m_Parent, null))
				{
					match = false;
				}
				if (match)
				{
					return go;
				}
			}
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			List<GameObject> objects = Engine.liveObjects;
			for (int i = 0; i < objects.Count; i++)
			{
				GameObject go = objects[i];
				if (!go.destroyed && go.m_Tag == tag && go.activeInHierarchy)
				{
					return go;
				}
			}
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> found = new List<GameObject>();
			List<GameObject> objects = Engine.liveObjects;
			for (int i = 0; i < objects.Count; i++)
			{
				GameObject go = objects[i];
				if (!go.destroyed && go.m_Tag == tag && go.activeInHierarchy)
				{
					found.Add(go);
				}
			}
			return found.ToArray();
		}
	}
}
