// Stand-in for the PlayerIO client SDK (PlayerIOClient): DatabaseArray, a list value inside a DatabaseObject.
using System;
using System.Collections.Generic;

namespace PlayerIOClient
{
	public class DatabaseArray
	{
		private List<object> values = new List<object>();

		internal DatabaseArray Copy()
		{
			DatabaseArray copy = new DatabaseArray();
			for (int i = 0; i < values.Count; i++)
				copy.values.Add(DatabaseObject.CopyValue(values[i]));
			return copy;
		}
	}
}
