using System.Collections.Generic;

/// <summary>
/// A string-keyed dictionary that SerializerUtility can keep in a file and give back with the
/// same keys, values and value types.
/// </summary>
public class SerializableDictionary : Dictionary<string, object>
{
}
