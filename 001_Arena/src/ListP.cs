using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System;

public static class ListP {
	
	/// <summary>
	/// Fisher-Yates shuffle using crypto random bytes. Rejection keeps k uniform, for example n=10
	/// accepts only bytes below 250. Since a single byte is used, lists longer than 255 items never
	/// terminate.
	/// </summary>
	public static void Shuffle<T>(this IList<T> list)  
	{  
		RNGCryptoServiceProvider provider = new RNGCryptoServiceProvider();  
		int n = list.Count;  
		while (n > 1) {  
			byte[] box = new byte[1];  
			do provider.GetBytes(box);  
			while (!(box[0] < n * (Byte.MaxValue / n)));  
			int k = (box[0] % n);  
			n--;  
			T value = list[k];  
			list[k] = list[n];  
			list[n] = value;  
		}  
	}
}
