// Stand-in for the PlayerIO client SDK (PlayerIOClient): BigDB, the game's server database, kept in memory for the process.
using System;
using System.Collections.Generic;

namespace PlayerIOClient
{
	/// <summary>
	/// One store shared by every Client (tables of objects by key). Callbacks run synchronously,
	/// before the call returns. Objects are copied in on save and out on load.
	/// </summary>
	public class BigDB
	{
		private static Dictionary<string, Dictionary<string, DatabaseObject>> tables = new Dictionary<string, Dictionary<string, DatabaseObject>>();
		private static int generatedKeys;

		/// <summary>
		/// Empties the store (for tests and the host).
		/// </summary>
		public static void ResetAll()
		{
			tables.Clear();
			generatedKeys = 0;
		}

		/// <summary>
		/// Creates the object from the given values (a null key gets a generated one); fails when
		/// the key is already taken.
		/// </summary>
		public void CreateObject(string table, string key, DatabaseObject obj, Callback<DatabaseObject> successCallback, Callback<PlayerIOError> errorCallback)
		{
			if (string.IsNullOrEmpty(table))
			{
				PlayerIO.Fail(errorCallback, "A table name is required");
				return;
			}
			if (key == null)
			{
				generatedKeys++;
				key = "obj" + generatedKeys;
			}
			Dictionary<string, DatabaseObject> rows = Rows(table);
			if (rows.ContainsKey(key))
			{
				PlayerIO.Fail(errorCallback, "Object '" + key + "' already exists in table '" + table + "'");
				return;
			}
			DatabaseObject stored = obj != null ? obj.Copy(table, key) : new DatabaseObject(table, key);
			rows.Add(key, stored);
			if (successCallback != null)
				successCallback(stored.Copy(table, key));
		}

		/// <summary>
		/// A missing object is reported through the error callback.
		/// </summary>
		public void Load(string table, string key, Callback<DatabaseObject> successCallback, Callback<PlayerIOError> errorCallback)
		{
			if (string.IsNullOrEmpty(table) || key == null)
			{
				PlayerIO.Fail(errorCallback, "A table name and a key are required");
				return;
			}
			DatabaseObject stored = Find(table, key);
			if (stored == null)
			{
				PlayerIO.Fail(errorCallback, "Object '" + key + "' does not exist in table '" + table + "'");
				return;
			}
			if (successCallback != null)
				successCallback(stored.Copy(table, key));
		}

		/// <summary>
		/// A missing object is created empty in the store at once.
		/// </summary>
		public void LoadOrCreate(string table, string key, Callback<DatabaseObject> successCallback, Callback<PlayerIOError> errorCallback)
		{
			if (string.IsNullOrEmpty(table) || key == null)
			{
				PlayerIO.Fail(errorCallback, "A table name and a key are required");
				return;
			}
			DatabaseObject stored = Find(table, key);
			if (stored == null)
			{
				stored = new DatabaseObject(table, key);
				Rows(table).Add(key, stored);
			}
			if (successCallback != null)
				successCallback(stored.Copy(table, key));
		}

		public void LoadKeys(string table, string[] keys, Callback<DatabaseObject[]> successCallback)
		{
			LoadKeys(table, keys, successCallback, null);
		}

		/// <summary>
		/// One result per key, in key order; null where no object has that key.
		/// </summary>
		public void LoadKeys(string table, string[] keys, Callback<DatabaseObject[]> successCallback, Callback<PlayerIOError> errorCallback)
		{
			if (string.IsNullOrEmpty(table) || keys == null)
			{
				PlayerIO.Fail(errorCallback, "A table name and keys are required");
				return;
			}
			DatabaseObject[] result = new DatabaseObject[keys.Length];
			for (int i = 0; i < keys.Length; i++)
			{
				DatabaseObject stored = keys[i] != null ? Find(table, keys[i]) : null;
				if (stored != null)
					result[i] = stored.Copy(table, keys[i]);
			}
			if (successCallback != null)
				successCallback(result);
		}

		/// <summary>
		/// Walks an index from start to stop (both inclusive, null = open end) and returns at most
		/// limit objects in that order (limit of 0 or less = no limit). The index's property is
		/// named by the index: the text after its last "By" ("ScoreByDate" → Date), else the name
		/// without a trailing "Sorted" ("ScoreSorted" → Score), else the name itself. Start above
		/// stop walks the index descending (best score or newest date first), else ascending.
		/// Objects without the property are not in the index. indexPath (for compound indexes) is
		/// not supported and must be null or empty.
		/// </summary>
		public void LoadRange(string table, string index, object[] indexPath, object start, object stop, int limit, Callback<DatabaseObject[]> successCallback, Callback<PlayerIOError> errorCallback)
		{
			if (string.IsNullOrEmpty(table) || string.IsNullOrEmpty(index))
			{
				PlayerIO.Fail(errorCallback, "A table name and an index are required");
				return;
			}
			if (indexPath != null && indexPath.Length > 0)
			{
				PlayerIO.Fail(errorCallback, "Index '" + index + "' has a single property; no index path is allowed");
				return;
			}
			string property = IndexProperty(index);
			bool descending = start != null && stop != null && CompareValues(start, stop) > 0;

			List<DatabaseObject> found = new List<DatabaseObject>();
			Dictionary<string, DatabaseObject> rows;
			if (tables.TryGetValue(table, out rows))
			{
				foreach (KeyValuePair<string, DatabaseObject> row in rows)
				{
					object value;
					if (!row.Value.TryGetValue(property, out value) || value == null)
						continue;
					int fromStart = start != null ? CompareValues(value, start) : 0;
					int fromStop = stop != null ? CompareValues(value, stop) : 0;
					bool inside = descending ? (fromStart <= 0 && fromStop >= 0) : (fromStart >= 0 && fromStop <= 0);
					if (inside)
						found.Add(row.Value);
				}
			}

			found.Sort(delegate(DatabaseObject a, DatabaseObject b)
			{
				int order = CompareValues(a.GetValue(property), b.GetValue(property));
				if (descending)
					order = -order;
				if (order == 0)
					order = string.CompareOrdinal(a.Key, b.Key);
				return order;
			});

			int count = found.Count;
			if (limit > 0 && limit < count)
				count = limit;
			DatabaseObject[] result = new DatabaseObject[count];
			for (int i = 0; i < count; i++)
				result[i] = found[i].Copy(table, found[i].Key);
			if (successCallback != null)
				successCallback(result);
		}

		/// <summary>
		/// Stores a copy of each object (each must come from this store: it has a table and a key),
		/// replacing the stored values whole; nothing is stored when one of them fails. The lock and
		/// overwrite flags change nothing here.
		/// </summary>
		public void SaveChanges(bool useOptimisticLock, bool fullOverwrite, DatabaseObject[] objects, Callback successCallback, Callback<PlayerIOError> errorCallback)
		{
			if (objects == null)
			{
				PlayerIO.Fail(errorCallback, "No objects to save");
				return;
			}
			for (int i = 0; i < objects.Length; i++)
			{
				if (objects[i] == null || string.IsNullOrEmpty(objects[i].Table) || objects[i].Key == null)
				{
					PlayerIO.Fail(errorCallback, "Only objects loaded from or created in BigDB can be saved");
					return;
				}
			}
			for (int i = 0; i < objects.Length; i++)
			{
				DatabaseObject obj = objects[i];
				Rows(obj.Table)[obj.Key] = obj.Copy(obj.Table, obj.Key);
			}
			if (successCallback != null)
				successCallback();
		}

		private static Dictionary<string, DatabaseObject> Rows(string table)
		{
			Dictionary<string, DatabaseObject> rows;
			if (!tables.TryGetValue(table, out rows))
			{
				rows = new Dictionary<string, DatabaseObject>();
				tables.Add(table, rows);
			}
			return rows;
		}

		private static DatabaseObject Find(string table, string key)
		{
			Dictionary<string, DatabaseObject> rows;
			DatabaseObject stored;
			if (tables.TryGetValue(table, out rows) && rows.TryGetValue(key, out stored))
				return stored;
			return null;
		}

		private static string IndexProperty(string index)
		{
			int by = index.LastIndexOf("By", StringComparison.Ordinal);
			if (by >= 0 && by + 2 < index.Length)
				return index.Substring(by + 2);
			if (index.EndsWith("Sorted", StringComparison.Ordinal) && index.Length > "Sorted".Length)
				return index.Substring(0, index.Length - "Sorted".Length);
			return index;
		}

		/// <summary>
		/// Numbers compare by value whatever their type, dates by time, strings ordinally, false
		/// before true; values of different kinds order by kind.
		/// </summary>
		private static int CompareValues(object a, object b)
		{
			int kindA = Kind(a);
			int kindB = Kind(b);
			if (kindA != kindB)
				return kindA.CompareTo(kindB);
			switch (kindA)
			{
				case 0:
					return Convert.ToDouble(a).CompareTo(Convert.ToDouble(b));
				case 1:
					return ((DateTime)a).CompareTo((DateTime)b);
				case 2:
					return string.CompareOrdinal((string)a, (string)b);
				case 3:
					return ((bool)a).CompareTo((bool)b);
				default:
					return 0;
			}
		}

		private static int Kind(object value)
		{
			if (value is int || value is uint || value is long || value is float || value is double)
				return 0;
			if (value is DateTime)
				return 1;
			if (value is string)
				return 2;
			if (value is bool)
				return 3;
			return 4;
		}
	}
}
