// Stand-in for the Prime31 Flurry analytics plug-in (Android): FlurryAndroid, which writes each call to the log.
using System.Collections.Generic;
using UnityEngine;

public static class FlurryAndroid
{
	/// <summary>
	/// Logs only the key and ignores the flags; the plug-in starts a Flurry session.
	/// </summary>
	public static void onStartSession(string apiKey, bool initializeInAppPurchaseOnBackground, bool enableTestAds, bool enableLogging)
	{
		Debug.Log("Flurry: start session " + apiKey);
	}

	public static void logEvent(string eventName)
	{
		Debug.Log("Flurry: event " + eventName);
	}

	public static void logEvent(string eventName, Dictionary<string, string> parameters, bool isTimed)
	{
		string text = "Flurry: " + (isTimed ? "timed event " : "event ") + eventName;
		if (parameters != null)
		{
			foreach (KeyValuePair<string, string> pair in parameters)
				text += " " + pair.Key + "=" + pair.Value;
		}
		Debug.Log(text);
	}

	public static void endTimedEvent(string eventName)
	{
		Debug.Log("Flurry: end timed event " + eventName);
	}
}
