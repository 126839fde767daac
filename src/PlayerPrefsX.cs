/*
 * Stores bools, Vector3s and arrays in Unity's PlayerPrefs, which itself holds only ints, floats
 * and strings. Bools become the ints 1 or 0; number and bool arrays are joined into one string
 * with '|' and split back on read, while string arrays use a chosen separator, newline by default.
 * Vector3 goes through the float array path. The getters that take a default value and size pad a
 * shorter stored array up to that size and build an all-default array when the key is absent.
 */
using UnityEngine;
using System.Text;
using System;

public static class PlayerPrefsX {

    // BOOLS
    public static bool GetBool(string key)
    {
        // Any stored int other than 1, including the 0 read for a missing key, gives false.
        return PlayerPrefs.GetInt(key) == 1 ? true : false;
    }

    public static bool GetBool(string key, bool defaultValue)
    {
        // The default is stored as 1 or 0 so a missing key yields it back; a stored 2 still reads
        // as false.
        return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1 ? true : false;
    }


    public static void SetBool(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
    }


    // VECTORS

    public static bool SetVector3(string key, Vector3 vector)
    {
        // Saved as "x|y|z" through SetFloatArray, so the result is that call's success.
        return SetFloatArray(key, new float[3] { vector.x, vector.y, vector.z });
    }

    public static Vector3 GetVector3(string key)
    {
        float[] floatArray = GetFloatArray(key);
        // A missing key gives an empty array, so it and any array shorter than three fall back to
        // zero.
        if (floatArray.Length < 3)
        {
            return Vector3.zero;
        }
        return new Vector3(floatArray[0], floatArray[1], floatArray[2]);
    }



    // ARRAYS

    public static bool SetBoolArray(string key, params bool[] boolArray)
    {
        // An empty array writes nothing and reports failure, so the key keeps its old value.
        if (boolArray.Length == 0)
        {
            return false;
        }
        StringBuilder builder = new StringBuilder();
        // Every element but the last gets a trailing '|', giving "True|False|True" for three
        // values.
        for (int sizeUsed = 0; sizeUsed < (boolArray.Length - 1); sizeUsed++)
        {
            builder.Append(boolArray[sizeUsed]).Append("|");
        }
        builder.Append(boolArray[boolArray.Length - 1]);
        // Any exception from the write is logged and turned into a false result.
        try
        {
            PlayerPrefs.SetString(key, builder.ToString());
        }
        catch(Exception e)
        {
            Debug.Log(e);
            return false;
        }
        return true;
    }

    public static bool[] GetBoolArray(string key)
    {
        if (PlayerPrefs.HasKey(key))
        {
            // Each piece is parsed back; a piece that is not "True" or "False" in any case makes
            // Convert throw.
            string[] strArray = PlayerPrefs.GetString(key).Split(new char[1] { '|' });
            bool[] boolArray = new bool[strArray.Length];
            for (int count = 0; count < strArray.Length; count++)
            {
                boolArray[count] = Convert.ToBoolean(strArray[count]);
            }
            return boolArray;
        }
        // A missing key yields an empty array, not null.
        return new bool[0];
    }

    /// <summary>
    /// Returns the stored array padded to defaultSize with defaultValue, or defaultSize copies of
    /// defaultValue for a missing key; a stored array longer than defaultSize comes back whole.
    /// </summary>
    public static bool[] GetBoolArray(string key, bool defaultValue, int defaultSize)
	{
		if (PlayerPrefs.HasKey(key))
		{
			bool[] boolArray = GetBoolArray(key);

			if(boolArray.Length < defaultSize)
				{
				   // Stored [true] with defaultValue false and defaultSize 3 gives [true, false,
				   // false].
				   bool[] newBoolArray = new bool[defaultSize];
					for (int i = 0;i < defaultSize;i++)
					{
						newBoolArray[i] = defaultValue;
					}
					for (int j = 0;j < Math.Min(boolArray.Length, defaultSize);j++)
					{
						newBoolArray[j] = boolArray[j];
					}
				   return newBoolArray;
				}
			return boolArray;
		}

		bool[] returnBoolArray = new bool[defaultSize];
		for (int i = 0;i < defaultSize;i++)
		{
			returnBoolArray[i] = defaultValue;
		}
		return returnBoolArray;
	}

    /// <summary>
    /// Same format as the bool version: {3, -1, 7} is saved as "3|-1|7", and empty input is
    /// refused.
    /// </summary>
    public static bool SetIntArray(string key, params int[] intArray)
    {
        if (intArray.Length == 0)
        {
            return false;
        }
        StringBuilder builder = new StringBuilder();
        for (int sizeUsed = 0; sizeUsed < (intArray.Length - 1); sizeUsed++)
        {
            builder.Append(intArray[sizeUsed]).Append("|");
        }
        builder.Append(intArray[intArray.Length - 1]);
        try
        {
            PlayerPrefs.SetString(key, builder.ToString());
        }
        catch(Exception e)
        {
            Debug.Log(e);
            return false;
        }
        return true;
    }

    public static int[] GetIntArray(string key)
    {
        if (PlayerPrefs.HasKey(key))
        {
            string[] strArray = PlayerPrefs.GetString(key).Split(new char[1] { '|' });
            int[] intArray = new int[strArray.Length];
            for (int count = 0; count < strArray.Length; count++)
            {
                // Convert.ToInt32 throws on a piece that is not an integer or is outside int
                // range.
                intArray[count] = Convert.ToInt32(strArray[count]);
            }
            return intArray;
        }
        return new int[0];
    }


    /// <summary>
    /// Pads as the bool overload does: stored [4, 5] with defaultValue 0 and defaultSize 4 gives
    /// [4, 5, 0, 0].
    /// </summary>
    public static int[] GetIntArray(string key, int defaultValue, int defaultSize)
	{
		if (PlayerPrefs.HasKey(key))
		{
			int[] intArray = GetIntArray(key);

			if(intArray.Length < defaultSize)
				{
				   int[] newIntArray = new int[defaultSize];
					for (int i = 0;i < defaultSize;i++)
					{
						newIntArray[i] = defaultValue;
					}
					for (int j = 0;j < Math.Min(intArray.Length, defaultSize);j++)
					{
						newIntArray[j] = intArray[j];
					}
				   return newIntArray;
				}
			return intArray;
		}

		int[] returnIntArray = new int[defaultSize];
		for (int i = 0;i < defaultSize;i++)
		{
			returnIntArray[i] = defaultValue;
		}
		return returnIntArray;
	}

    public static bool SetFloatArray(string key, params float[] floatArray)
    {
        if (floatArray.Length == 0)
        {
            return false;
        }
        StringBuilder builder = new StringBuilder();
        for (int sizeUsed = 0; sizeUsed < (floatArray.Length - 1); sizeUsed++)
        {
            // StringBuilder.Append writes each float in the current culture's number format.
            builder.Append(floatArray[sizeUsed]).Append("|");
        }
        builder.Append(floatArray[floatArray.Length - 1]);
        try
        {
            PlayerPrefs.SetString(key, builder.ToString());
        }
        catch(Exception e)
        {
            Debug.Log(e);
            return false;
        }
        return true;
    }

    public static float[] GetFloatArray(string key)
    {
        if (PlayerPrefs.HasKey(key))
        {
            string[] strArray = PlayerPrefs.GetString(key).Split(new char[1] { '|' });
            float[] floatArray = new float[strArray.Length];
            for (int count = 0; count < strArray.Length; count++)
            {
                // Convert.ToSingle also parses with the current culture, so a value reads back as
                // written only while the culture stays the same.
                floatArray[count] = Convert.ToSingle(strArray[count]);
            }
            return floatArray;
        }
        return new float[0];
    }

    /// <summary>
    /// A missing key gives defaultSize copies of defaultValue, and a short stored array is padded
    /// as in the other typed overloads.
    /// </summary>
    public static float[] GetFloatArray(string key, float defaultValue, int defaultSize)
	{
		if (PlayerPrefs.HasKey(key))
		{
			float[] floatArray = GetFloatArray(key);

			if(floatArray.Length < defaultSize)
				{
				   float[] newFloatArray = new float[defaultSize];
					for (int i = 0;i < defaultSize;i++)
					{
						newFloatArray[i] = defaultValue;
					}
					for (int j = 0;j < Math.Min(floatArray.Length, defaultSize);j++)
					{
						newFloatArray[j] = floatArray[j];
					}
				   return newFloatArray;
				}
			return floatArray;
		}

		float[] returnFloatArray = new float[defaultSize];
		for (int i = 0;i < defaultSize;i++)
		{
			returnFloatArray[i] = defaultValue;
		}
		return returnFloatArray;
	}

    /// <summary>
    /// Elements are joined as they are, so an element that contains the separator splits into extra
    /// elements on read.
    /// </summary>
    public static bool SetStringArray(string key, char separator, params string[] stringArray)
    {
        if (stringArray.Length == 0)
        {
            return false;
        }
        try
        {
            PlayerPrefs.SetString(key, string.Join(separator.ToString(), stringArray));
        }
        catch(Exception e)
        {
            Debug.Log(e);
            return false;
        }
        return true;
    }


    public static bool SetStringArray(string key, params string[] stringArray)
    { 
        // Newline is the separator here, matching the GetStringArray overloads that take none.
        if (!SetStringArray(key, '\n', stringArray))
        {
            return false;
        }
        return true;
    }

    public static string[] GetStringArray(string key, char separator)
    {
        if (PlayerPrefs.HasKey(key))
        {
            // A stored empty string reads back as one empty element, not as an empty array.
            return PlayerPrefs.GetString(key).Split(new char[1] { separator });
        }
        return new string[0];
    }

    public static string[] GetStringArray(string key)
    { 
        if (PlayerPrefs.HasKey(key))
        {
            return PlayerPrefs.GetString(key).Split(new char[1] { '\n' });
        }
        return new string[0];
    }

    public static string[] GetStringArray(string key, char separator, string defaultValue, int defaultSize)
	{
		if (PlayerPrefs.HasKey(key))
		{
			string[] stringArray = PlayerPrefs.GetString(key).Split(new char[1] { separator });

			if(stringArray.Length < defaultSize)
				{
				   // Stored "a\nb" with defaultValue "x" and defaultSize 3 gives ["a", "b", "x"].
				   string[] newStringArray = new string[defaultSize];
					for (int i = 0;i < defaultSize;i++)
					{
						newStringArray[i] = defaultValue;
					}
					for (int j = 0;j < Math.Min(stringArray.Length, defaultSize);j++)
					{
						newStringArray[j] = stringArray[j];
					}
				   return newStringArray;
				}
			return stringArray;
		}

		string[] returnStringArray = new string[defaultSize];
		for (int i = 0;i < defaultSize;i++)
		{
			returnStringArray[i] = defaultValue;
		}
		return returnStringArray;
	}

    public static string[] GetStringArray(string key, string defaultValue, int defaultSize)
    {
        // Uses newline as separator, the same one the short SetStringArray writes with.
        return GetStringArray(key, '\n', defaultValue, defaultSize);
    }


}
