// Stand-in for the Unity engine (UnityEngine): PlayerPrefs, saved settings kept in PlayerPrefs.json in Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public sealed class PlayerPrefs
	{
		// Each value is an int, a float or a string; the file holds {"ints":{…},"floats":{…},"strings":{…}}.
		private static Dictionary<string, object> values;

		private static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
		}

		private static Dictionary<string, object> Values
		{
			get
			{
				if (values == null)
				{
					Load();
				}
				return values;
			}
		}

		internal static void Reload()
		{
			values = null;
		}

		private static void Load()
		{
			values = new Dictionary<string, object>();
			string path = FilePath;
			if (!File.Exists(path))
			{
				return;
			}
			using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path)))
			{
				JsonElement root = doc.RootElement;
				JsonElement section;
				if (root.TryGetProperty("ints", out section))
				{
					foreach (JsonProperty p in section.EnumerateObject())
					{
						values[p.Name] = p.Value.GetInt32();
					}
				}
				if (root.TryGetProperty("floats", out section))
				{
					foreach (JsonProperty p in section.EnumerateObject())
					{
						values[p.Name] = p.Value.GetSingle();
					}
				}
				if (root.TryGetProperty("strings", out section))
				{
					foreach (JsonProperty p in section.EnumerateObject())
					{
						values[p.Name] = p.Value.GetString();
					}
				}
			}
		}

		public static void Save()
		{
			Dictionary<string, int> ints = new Dictionary<string, int>();
			Dictionary<string, float> floats = new Dictionary<string, float>();
			Dictionary<string, string> strings = new Dictionary<string, string>();
			foreach (KeyValuePair<string, object> pair in Values)
			{
				if (pair.Value is int)
				{
					ints[pair.Key] = (int)pair.Value;
				}
				else if (pair.Value is float)
				{
					floats[pair.Key] = (float)pair.Value;
				}
				else
				{
					strings[pair.Key] = (string)pair.Value;
				}
			}
			Dictionary<string, object> file = new Dictionary<string, object>();
			file["ints"] = ints;
			file["floats"] = floats;
			file["strings"] = strings;
			File.WriteAllText(FilePath, JsonSerializer.Serialize(file));
		}

		public static bool HasKey(string key)
		{
			return Values.ContainsKey(key);
		}

		public static void DeleteAll()
		{
			Values.Clear();
			Save();
		}

		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		public static int GetInt(string key, int defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Values[key] = value;
			// Every set writes the whole file at once. Unity keeps changes in memory until Save is
			// called or the application quits.
			Save();
		}

		public static string GetString(string key)
		{
			return GetString(key, "");
		}

		public static string GetString(string key, string defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			Values[key] = value ?? "";
			Save();
		}
	}
}
