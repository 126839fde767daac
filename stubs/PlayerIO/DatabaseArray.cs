// Stand-in for the PlayerIO client SDK (PlayerIOClient): DatabaseArray, a list value inside a DatabaseObject.
using System;
using System.Collections.Generic;

namespace PlayerIOClient
{
	public class DatabaseArray
	{
		private List<object> values = new List<object>();

		public int Count
		{
			get { return values.Count; }
		}

		public object this[int index]
		{
			get { return values[index]; }
		}

		/// <summary>
		/// Values as DatabaseObject.Set takes them: strings, numbers, bools, DateTime, byte[],
		/// DatabaseObject and DatabaseArray.
		/// </summary>
		public DatabaseArray Add(object value)
		{
			values.Add(value);
			return this;
		}

		internal DatabaseArray Copy()
		{
			DatabaseArray copy = new DatabaseArray();
			for (int i = 0; i < values.Count; i++)
				copy.values.Add(DatabaseObject.CopyValue(values[i]));
			return copy;
		}
	}
}
