// Stand-in for the PlayerIO client SDK (PlayerIOClient): DatabaseObject, a BigDB row (or a nested object) of typed properties.
using System;
using System.Collections.Generic;

namespace PlayerIOClient
{
	/// <summary>
	/// An object handed out by BigDB is the client's own copy: changes reach the store only
	/// through BigDB.SaveChanges. Reading a missing property throws a PlayerIOError.
	/// </summary>
	public class DatabaseObject
	{
		private Dictionary<string, object> properties = new Dictionary<string, object>();
		private string table;
		private string key;

		public DatabaseObject()
		{
		}

		internal DatabaseObject(string table, string key)
		{
			this.table = table;
			this.key = key;
		}

		public string Table
		{
			get { return table; }
		}

		public string Key
		{
			get { return key; }
		}

		public ICollection<string> Properties
		{
			get { return new List<string>(properties.Keys); }
		}

		public bool Contains(string property)
		{
			return properties.ContainsKey(property);
		}

		public bool TryGetValue(string property, out object value)
		{
			return properties.TryGetValue(property, out value);
		}

		public object GetValue(string property)
		{
			object value;
			if (!properties.TryGetValue(property, out value))
				throw new PlayerIOError("Property '" + property + "' does not exist on " + Describe());
			return value;
		}

		public string GetString(string property)
		{
			return (string)GetValue(property);
		}

		public int GetInt(string property)
		{
			return Convert.ToInt32(GetValue(property));
		}

		public DatabaseObject Set(string property, string value)
		{
			return SetValue(property, value);
		}

		public DatabaseObject Set(string property, int value)
		{
			return SetValue(property, value);
		}

		public DatabaseObject Set(string property, uint value)
		{
			return SetValue(property, value);
		}

		public DatabaseObject Set(string property, long value)
		{
			return SetValue(property, value);
		}

		public DatabaseObject Set(string property, float value)
		{
			return SetValue(property, value);
		}

		public DatabaseObject Set(string property, double value)
		{
			return SetValue(property, value);
		}

		public DatabaseObject Set(string property, bool value)
		{
			return SetValue(property, value);
		}

		public DatabaseObject Set(string property, DateTime value)
		{
			return SetValue(property, value);
		}

		public DatabaseObject Set(string property, byte[] value)
		{
			return SetValue(property, value);
		}

		public DatabaseObject Set(string property, DatabaseObject value)
		{
			return SetValue(property, value);
		}

		public DatabaseObject Set(string property, DatabaseArray value)
		{
			return SetValue(property, value);
		}


		private DatabaseObject SetValue(string property, object value)
		{
			if (string.IsNullOrEmpty(property))
				throw new PlayerIOError("A property name is required");
			properties[property] = value;
			return this;
		}

		/// <summary>
		/// A deep copy of the values, keyed as given (the store's copy or a client's copy).
		/// </summary>
		internal DatabaseObject Copy(string table, string key)
		{
			DatabaseObject copy = new DatabaseObject(table, key);
			foreach (KeyValuePair<string, object> pair in properties)
				copy.properties.Add(pair.Key, CopyValue(pair.Value));
			return copy;
		}

		internal static object CopyValue(object value)
		{
			DatabaseObject obj = value as DatabaseObject;
			if (obj != null)
				return obj.Copy(null, null);
			DatabaseArray array = value as DatabaseArray;
			if (array != null)
				return array.Copy();
			byte[] bytes = value as byte[];
			if (bytes != null)
				return (byte[])bytes.Clone();
			return value;
		}

		private string Describe()
		{
			if (key == null)
				return "the object";
			return "object '" + key + "' in table '" + table + "'";
		}
	}
}
