using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System;

public static class ListP {
	
	/// <summary>
	/// Fisher-Yates shuffle using crypto random bytes. Rejection keeps k uniform, for example n=10
	/// accepts only values below 4294967290; four bytes a draw serve lists of any length.
	/// </summary>
	public static void Shuffle<T>(this IList<T> list)  
	{  
		RNGCryptoServiceProvider provider = new RNGCryptoServiceProvider();  
		int n = list.Count;  
		while (n > 1) {  
			byte[] box = new byte[4];  
			do provider.GetBytes(box);  
			while (!(BitConverter.ToUInt32(box, 0) < (uint)n * (UInt32.MaxValue / (uint)n)));  
			int k = (int)(BitConverter.ToUInt32(box, 0) % (uint)n);  
			n--;  
			T value = list[k];  
			list[k] = list[n];  
			list[n] = value;  
		}  
	}
}
