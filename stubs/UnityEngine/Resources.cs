// Stand-in for the Unity engine (UnityEngine): Resources, loading prefabs and assets by path from the Resources folder.
//
// Files live in AppContext.BaseDirectory/Resources. "<path>.json" is a prefab (or an asset); any other
// file "<path>.<ext>" is an art asset given as a blank placeholder of the type its extension says
// (png jpg tga psd → Texture2D, mat → Material, wav mp3 ogg aif → AudioClip, anim → AnimationClip,
// ttf otf → Font, txt bytes → TextAsset). Loaded things are cached; a prefab stays a template (never
// awake, found or updated) and Instantiate makes live copies. A missing path asked for an asset type
// gives a placeholder named after the path's last part; anything else missing gives null.
//
// Prefab JSON: a node is {"name", "tag", "layer", "active", "id", "position":[x,y,z] (local),
// "rotation":[ex,ey,ez] (euler) or [x,y,z,w], "scale":[x,y,z], "components":[…], "children":[nodes]}
// (all optional; the root's name defaults to the file name). A component is {"type": "<class name>",
// "<member>": value, …}: a field of any visibility or a settable property (enabled too). Values:
// numbers, bools, strings, enums by name ("A, B" for flags) or number, arrays and lists as JSON arrays,
// Vector2/3/4 as [x,y(,z,w)], Color as [r,g,b(,a=1)], Quaternion as [x,y,z,w] or [ex,ey,ez], other
// structs and plain classes as an array of their fields in order or an object by member name
// (AnimationCurve: {"keys": [[time,value], [time,value,inTangent,outTangent], …]}), null.
// {"ref": "Child/Grandchild"} (path of names below the root, "" is the root) or {"ref": "#id"} points
// at an object of this file: the member's type picks the GameObject, its Transform or its component.
// {"resource": "Audio/click"} is Resources.Load of that path for the member's type.
// {"asset": "Material", "name": "x", "<member>": value, …} is an inline asset; as a whole file it is
// the asset the path gives.
// Example "Resources/Chapters/Chapter 1.json":
//   {"components": [{"type": "Chapter", "Name": "Chapter 1", "Number": 1, "Levels": [{"ref": "L1"}]}],
//    "children": [{"name": "L1", "components": [{"type": "Level", "Scene": "Level1",
//                  "Icon": {"resource": "Materials/Level1"}, "Tint": [1, 0.5, 0.5]}]}]}
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public sealed class Resources
	{
		private static Dictionary<string, Object> cache = new Dictionary<string, Object>();

		private static string Root
		{
			get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
		}

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static T Load<T>(string path) where T : Object
		{
			return (T)Load(path, typeof(T));
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			Type type = systemTypeInstance ?? typeof(Object);
			Object found = LoadFile(path);
			if (!Object.IsNull(found))
			{
				if (type.IsInstanceOfType(found))
				{
					return found;
				}
				GameObject go = found as GameObject;
				if (!ReferenceEquals(go, null) && typeof(Component).IsAssignableFrom(type))
				{
					return go.GetComponent(type);
				}
				return null;
			}
			if (!IsAssetType(type))
			{
				return null;
			}
			string key = path + "|" + type.FullName;
			Object placeholder;
			if (!cache.TryGetValue(key, out placeholder) || Object.IsNull(placeholder))
			{
				placeholder = CreatePlaceholder(type, LastPart(path));
				cache[key] = placeholder;
			}
			return placeholder;
		}

		public static void UnloadAsset(Object assetToUnload)
		{
			List<string> keys = new List<string>();
			foreach (KeyValuePair<string, Object> pair in cache)
			{
				if (ReferenceEquals(pair.Value, assetToUnload))
				{
					keys.Add(pair.Key);
				}
			}
			for (int i = 0; i < keys.Count; i++)
			{
				cache.Remove(keys[i]);
			}
		}

		// Nothing is held that could be freed; the operation is done at once.
		public static AsyncOperation UnloadUnusedAssets()
		{
			AsyncOperation op = new AsyncOperation();
			op.Finish();
			return op;
		}

		internal static void ClearCache()
		{
			cache.Clear();
		}

		private static string LastPart(string path)
		{
			int slash = path.LastIndexOf('/');
			return slash < 0 ? path : path.Substring(slash + 1);
		}

		private static bool IsAssetType(Type type)
		{
			return typeof(Object).IsAssignableFrom(type) && type != typeof(Object)
				&& type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type);
		}

		private static Object LoadFile(string path)
		{
			Object found;
			if (cache.TryGetValue(path, out found) && !Object.IsNull(found))
			{
				return found;
			}
			string full = Path.Combine(Root, path);
			string json = full + ".json";
			if (File.Exists(json))
			{
				found = PrefabReader.Read(File.ReadAllText(json), LastPart(path));
				cache[path] = found;
				return found;
			}
			string dir = Path.GetDirectoryName(full);
			if (!Directory.Exists(dir))
			{
				return null;
			}
			string[] files = Directory.GetFiles(dir, LastPart(path) + ".*");
			for (int i = 0; i < files.Length; i++)
			{
				Type type = TypeForExtension(Path.GetExtension(files[i]).ToLowerInvariant());
				if (type != null && Path.GetFileNameWithoutExtension(files[i]) == LastPart(path))
				{
					found = CreatePlaceholder(type, LastPart(path));
					cache[path] = found;
					return found;
				}
			}
			return null;
		}

		private static Type TypeForExtension(string ext)
		{
			string name = null;
			switch (ext)
			{
				case ".png": case ".jpg": case ".jpeg": case ".tga": case ".psd": case ".bmp": case ".gif":
					name = "UnityEngine.Texture2D";
					break;
				case ".mat":
					name = "UnityEngine.Material";
					break;
				case ".wav": case ".mp3": case ".ogg": case ".aif": case ".aiff":
					name = "UnityEngine.AudioClip";
					break;
				case ".anim":
					name = "UnityEngine.AnimationClip";
					break;
				case ".ttf": case ".otf":
					name = "UnityEngine.Font";
					break;
				case ".txt": case ".bytes":
					name = "UnityEngine.TextAsset";
					break;
			}
			return name == null ? null : Engine.FindType(name);
		}

		// A blank asset of the given type: its parameterless constructor if it has one, else bare.
		internal static Object CreatePlaceholder(Type type, string name)
		{
			Object obj;
			ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (ctor != null)
			{
				obj = (Object)ctor.Invoke(null);
			}
			else
			{
				obj = (Object)RuntimeHelpers.GetUninitializedObject(type);
				obj.instanceId = Engine.NextInstanceId();
			}
			obj.name = name;
			return obj;
		}
	}
}
