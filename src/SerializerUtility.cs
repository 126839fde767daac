/*
 * Saves an object as typed JSON to a file under persistentDataPath and reads it back.
 * SaveSerializableObject buffers the output of writeValue in memory and writes the file only after
 * the whole object has been written. LoadSerializedObject parses the file and passes the root
 * element to readValue. readValue rebuilds each value from its "t" tag and recurses into
 * dictionaries and lists. Numbers are stored as strings under their CLR type name, so the names
 * written by writeValue must match the case labels in readValue.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// Keeps an object in a plain file in Application.persistentDataPath, named by the given name.
/// The file is JSON in which every value carries its type ("t") next to its value ("v"), so a
/// load gives back the types that were saved: null, string, bool, the integer and floating point
/// numbers, DateTime, byte[], string-keyed dictionaries (loaded as SerializableDictionary) and
/// lists (loaded as List&lt;object&gt;) of these. Other values are kept as null, with a warning.
/// </summary>
public static class SerializerUtility
{
	public static void SaveSerializableObject(string name, object obj)
	{
		using (MemoryStream stream = new MemoryStream())
		{
			using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true }))
			{
				writeValue(writer, obj);
			}
			// This runs after the writer's using block has disposed the writer, which flushes it,
			// so the buffer holds the complete JSON; an existing file of the same name is
			// overwritten.
			File.WriteAllBytes(filePath(name), stream.ToArray());
		}
	}

	/// <summary>
	/// Null when nothing was saved under the name or the file cannot be read.
	/// </summary>
	public static object LoadSerializedObject(string name)
	{
		string path = filePath(name);
		if (!File.Exists(path))
		{
			return null;
		}
		try
		{
			using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path)))
			{
				return readValue(doc.RootElement);
			}
		}
		catch (Exception e)
		{
			Debug.LogWarning("Could not read " + path + ": " + e.Message);
			return null;
		}
	}

	private static string filePath(string name)
	{
		return Path.Combine(Application.persistentDataPath, name);
	}

	private static void writeValue(Utf8JsonWriter writer, object value)
	{
		writer.WriteStartObject();
		if (value == null)
		{
			writer.WriteString("t", "null");
		}
		else if (value is string)
		{
			// A string is also IEnumerable, so this branch must come before the list branch or the
			// string would be written as a list of chars.
			writer.WriteString("t", "string");
			writer.WriteString("v", (string)value);
		}
		else if (value is bool)
		{
			writer.WriteString("t", "bool");
			writer.WriteBoolean("v", (bool)value);
		}
		else if (value is int || value is uint || value is long || value is ulong || value is short || value is ushort || value is byte || value is sbyte || value is float || value is double || value is decimal)
		{
			// GetType().Name gives tags such as "Int32" for int and "Single" for float, which are
			// the labels readValue switches on.
			writer.WriteString("t", value.GetType().Name);
			// "R" makes a float or double parse back to the same value. The invariant culture
			// keeps "1.5" from being written as "1,5", matching the invariant parse in readValue.
			writer.WriteString("v", ((IFormattable)value).ToString(value is float || value is double ? "R" : null, CultureInfo.InvariantCulture));
		}
		else if (value is DateTime)
		{
			writer.WriteString("t", "DateTime");
			writer.WriteString("v", ((DateTime)value).ToString("o", CultureInfo.InvariantCulture));
		}
		else if (value is byte[])
		{
			writer.WriteString("t", "bytes");
			writer.WriteString("v", Convert.ToBase64String((byte[])value));
		}
		else if (value is IEnumerable<KeyValuePair<string, object>>)
		{
			// This is tested before the IEnumerable branch, which would otherwise save a
			// dictionary as a list of pairs.
			writer.WriteString("t", "dictionary");
			writer.WriteStartObject("v");
			foreach (KeyValuePair<string, object> pair in (IEnumerable<KeyValuePair<string, object>>)value)
			{
				writer.WritePropertyName(pair.Key);
				writeValue(writer, pair.Value);
			}
			writer.WriteEndObject();
		}
		else if (value is IEnumerable)
		{
			writer.WriteString("t", "list");
			writer.WriteStartArray("v");
			foreach (object item in (IEnumerable)value)
			{
				writeValue(writer, item);
			}
			writer.WriteEndArray();
		}
		else
		{
			Debug.LogWarning("SerializerUtility cannot keep a " + value.GetType().Name + "; it is kept as null.");
			writer.WriteString("t", "null");
		}
		writer.WriteEndObject();
	}

	private static object readValue(JsonElement element)
	{
		string type = element.GetProperty("t").GetString();
		if (type == "null")
		{
			return null;
		}
		// A missing "v" makes GetProperty throw, and LoadSerializedObject turns that into a
		// warning and a null result.
		JsonElement v = element.GetProperty("v");
		// s is null when v is a bool, object or array; only the cases that expect a string value
		// read s.
		string s = v.ValueKind == JsonValueKind.String ? v.GetString() : null;
		CultureInfo inv = CultureInfo.InvariantCulture;
		switch (type)
		{
		case "string":
			return s;
		case "bool":
			return v.GetBoolean();
		case "Int32":
			return int.Parse(s, inv);
		case "UInt32":
			return uint.Parse(s, inv);
		case "Int64":
			return long.Parse(s, inv);
		case "UInt64":
			return ulong.Parse(s, inv);
		case "Int16":
			return short.Parse(s, inv);
		case "UInt16":
			return ushort.Parse(s, inv);
		case "Byte":
			return byte.Parse(s, inv);
		case "SByte":
			return sbyte.Parse(s, inv);
		case "Single":
			return float.Parse(s, NumberStyles.Float, inv);
		case "Double":
			return double.Parse(s, NumberStyles.Float, inv);
		case "Decimal":
			return decimal.Parse(s, NumberStyles.Float, inv);
		case "DateTime":
			return DateTime.Parse(s, inv, DateTimeStyles.RoundtripKind);
		case "bytes":
			return Convert.FromBase64String(s);
		case "dictionary":
			SerializableDictionary dict = new SerializableDictionary();
			foreach (JsonProperty p in v.EnumerateObject())
			{
				// Assigning by key means a property name repeated in an edited file keeps its last
				// value instead of throwing.
				dict[p.Name] = readValue(p.Value);
			}
			return dict;
		case "list":
			List<object> list = new List<object>();
			foreach (JsonElement item in v.EnumerateArray())
			{
				list.Add(readValue(item));
			}
			return list;
		default:
			// The caller catches this, so one unknown tag anywhere makes the whole load return
			// null.
			throw new FormatException("Unknown type " + type);
		}
	}
}
