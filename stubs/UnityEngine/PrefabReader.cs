// Stand-in for the Unity engine (UnityEngine): PrefabReader, builds a prefab template or an asset from the JSON form described in Resources.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	internal sealed class PrefabReader
	{
		private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		private GameObject root;
		private Dictionary<string, GameObject> ids = new Dictionary<string, GameObject>();
		private List<Component> pendingComponents = new List<Component>();
		private List<JsonElement> pendingValues = new List<JsonElement>();

		internal static Object Read(string json, string defaultName)
		{
			JsonDocumentOptions options = new JsonDocumentOptions();
			options.CommentHandling = JsonCommentHandling.Skip;
			options.AllowTrailingCommas = true;
			using (JsonDocument doc = JsonDocument.Parse(json, options))
			{
				PrefabReader reader = new PrefabReader();
				JsonElement top = doc.RootElement;
				if (top.TryGetProperty("asset", out _))
				{
					return reader.ReadAsset(top, defaultName);
				}
				bool wasBuilding = Engine.buildingTemplate;
				Engine.buildingTemplate = true;
				try
				{
					reader.root = reader.BuildNode(top, defaultName, null);
				}
				finally
				{
					Engine.buildingTemplate = wasBuilding;
				}
				for (int i = 0; i < reader.pendingComponents.Count; i++)
				{
					reader.SetMembers(reader.pendingComponents[i], reader.pendingValues[i], "type");
				}
				return reader.root;
			}
		}

		private GameObject BuildNode(JsonElement node, string defaultName, Transform parent)
		{
			JsonElement v;
			string name = node.TryGetProperty("name", out v) ? v.GetString() : defaultName;
			GameObject go = new GameObject(name);
			Transform t = go.transform;
			if (!ReferenceEquals(parent, null))
			{
				t.m_Parent = parent;
				parent.children.Add(t);
			}
			if (node.TryGetProperty("tag", out v))
			{
				go.tag = v.GetString();
			}
			if (node.TryGetProperty("layer", out v))
			{
				go.layer = v.GetInt32();
			}
			if (node.TryGetProperty("active", out v))
			{
				go.m_ActiveSelf = v.GetBoolean();
			}
			if (node.TryGetProperty("id", out v))
			{
				ids[v.GetString()] = go;
			}
			if (node.TryGetProperty("position", out v))
			{
				t.m_LocalPosition = (Vector3)Convert(v, typeof(Vector3));
			}
			if (node.TryGetProperty("rotation", out v))
			{
				t.m_LocalRotation = (Quaternion)Convert(v, typeof(Quaternion));
			}
			if (node.TryGetProperty("scale", out v))
			{
				t.m_LocalScale = (Vector3)Convert(v, typeof(Vector3));
			}
			if (node.TryGetProperty("components", out v))
			{
				foreach (JsonElement c in v.EnumerateArray())
				{
					string typeName = c.GetProperty("type").GetString();
					Type type = Engine.FindType(typeName);
					if (type == null || !typeof(Component).IsAssignableFrom(type))
					{
						Debug.LogError("Prefab '" + name + "': no component type '" + typeName + "'");
						continue;
					}
					// One added already by a RequireComponent of an earlier entry is the one meant here.
					Component existing = go.GetComponent(type);
					bool reuse = existing != null && existing.GetType() == type && !(existing is Transform) && !pendingComponents.Contains(existing);
					pendingComponents.Add(reuse ? existing : go.AddComponent(type));
					pendingValues.Add(c);
				}
			}
			if (node.TryGetProperty("children", out v))
			{
				foreach (JsonElement child in v.EnumerateArray())
				{
					BuildNode(child, "GameObject", t);
				}
			}
			return go;
		}

		private Object ReadAsset(JsonElement e, string defaultName)
		{
			string typeName = e.GetProperty("asset").GetString();
			Type type = Engine.FindType(typeName);
			if (type == null)
			{
				Debug.LogError("Resources: no asset type '" + typeName + "'");
				return null;
			}
			JsonElement v;
			string name = e.TryGetProperty("name", out v) ? v.GetString() : defaultName;
			Object asset = Resources.CreatePlaceholder(type, name);
			SetMembers(asset, e, "asset");
			return asset;
		}

		private void SetMembers(object target, JsonElement e, string reserved)
		{
			foreach (JsonProperty p in e.EnumerateObject())
			{
				if (p.Name == reserved || (reserved == "asset" && p.Name == "name"))
				{
					continue;
				}
				SetMember(target, p.Name, p.Value);
			}
		}

		private void SetMember(object target, string member, JsonElement value)
		{
			for (Type t = target.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(member, Members | BindingFlags.DeclaredOnly);
				if (f != null && !f.IsLiteral)
				{
					f.SetValue(target, Convert(value, f.FieldType));
					return;
				}
				PropertyInfo p = t.GetProperty(member, Members | BindingFlags.DeclaredOnly);
				if (p != null && p.GetSetMethod(true) != null && p.GetIndexParameters().Length == 0)
				{
					p.SetValue(target, Convert(value, p.PropertyType));
					return;
				}
			}
			Debug.LogWarning("Prefab: " + target.GetType().Name + " has no member '" + member + "'");
		}

		private object Convert(JsonElement v, Type type)
		{
			if (v.ValueKind == JsonValueKind.Null)
			{
				return type.IsValueType ? Activator.CreateInstance(type) : null;
			}
			if (v.ValueKind == JsonValueKind.Object)
			{
				JsonElement r;
				if (v.TryGetProperty("ref", out r))
				{
					return Resolve(r.GetString(), type);
				}
				if (v.TryGetProperty("resource", out r))
				{
					return Resources.Load(r.GetString(), typeof(Object).IsAssignableFrom(type) ? type : typeof(Object));
				}
				if (v.TryGetProperty("asset", out r))
				{
					return ReadAsset(v, r.GetString());
				}
			}
			if (type == typeof(string))
			{
				return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
			}
			if (type == typeof(bool))
			{
				return v.GetBoolean();
			}
			if (type.IsEnum)
			{
				if (v.ValueKind == JsonValueKind.String)
				{
					return Enum.Parse(type, v.GetString(), true);
				}
				return Enum.ToObject(type, v.GetInt64());
			}
			if (type.IsPrimitive || type == typeof(decimal))
			{
				return System.Convert.ChangeType(v.GetDouble(), type);
			}
			if (type == typeof(object))
			{
				switch (v.ValueKind)
				{
					case JsonValueKind.String: return v.GetString();
					case JsonValueKind.Number: return v.GetDouble();
					case JsonValueKind.True: return true;
					case JsonValueKind.False: return false;
				}
				return null;
			}
			if (type.IsArray)
			{
				Type elementType = type.GetElementType();
				Array array = Array.CreateInstance(elementType, v.GetArrayLength());
				int i = 0;
				foreach (JsonElement item in v.EnumerateArray())
				{
					array.SetValue(Convert(item, elementType), i);
					i++;
				}
				return array;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				Type elementType = type.GetGenericArguments()[0];
				IList list = (IList)Activator.CreateInstance(type);
				foreach (JsonElement item in v.EnumerateArray())
				{
					list.Add(Convert(item, elementType));
				}
				return list;
			}
			if (type == typeof(Quaternion) && v.ValueKind == JsonValueKind.Array && v.GetArrayLength() == 3)
			{
				return Quaternion.Euler((Vector3)Convert(v, typeof(Vector3)));
			}
			if (type == typeof(Color) && v.ValueKind == JsonValueKind.Array && v.GetArrayLength() == 3)
			{
				Vector3 rgb = (Vector3)Convert(v, typeof(Vector3));
				return new Color(rgb.x, rgb.y, rgb.z, 1f);
			}
			if (typeof(Object).IsAssignableFrom(type))
			{
				Debug.LogWarning("Prefab: a " + type.Name + " value must be a ref, a resource or an asset");
				return null;
			}
			object obj = type.IsValueType ? Activator.CreateInstance(type) : CreateInstance(type);
			if (type == typeof(Color))
			{
				obj = new Color(0f, 0f, 0f, 1f);
			}
			if (v.ValueKind == JsonValueKind.Array)
			{
				FieldInfo[] fields = type.GetFields(BindingFlags.Instance | BindingFlags.Public);
				int i = 0;
				foreach (JsonElement item in v.EnumerateArray())
				{
					if (i < fields.Length)
					{
						fields[i].SetValue(obj, Convert(item, fields[i].FieldType));
					}
					i++;
				}
			}
			else if (v.ValueKind == JsonValueKind.Object)
			{
				SetMembers(obj, v, null);
			}
			return obj;
		}

		private static object CreateInstance(Type type)
		{
			ConstructorInfo ctor = type.GetConstructor(Members, null, Type.EmptyTypes, null);
			if (ctor != null)
			{
				return ctor.Invoke(null);
			}
			return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
		}

		private object Resolve(string reference, Type type)
		{
			GameObject go = null;
			if (reference.StartsWith("#"))
			{
				ids.TryGetValue(reference.Substring(1), out go);
			}
			else if (reference.Length == 0 || reference == ".")
			{
				go = root;
			}
			else if (!ReferenceEquals(root, null))
			{
				Transform t = root.transform.Find(reference);
				go = ReferenceEquals(t, null) ? null : t.gameObject;
			}
			if (ReferenceEquals(go, null))
			{
				Debug.LogWarning("Prefab: no object at '" + reference + "'");
				return null;
			}
			if (type.IsInstanceOfType(go))
			{
				return go;
			}
			if (type == typeof(Transform))
			{
				return go.transform;
			}
			if (typeof(Component).IsAssignableFrom(type))
			{
				return go.GetComponent(type);
			}
			return null;
		}
	}
}
