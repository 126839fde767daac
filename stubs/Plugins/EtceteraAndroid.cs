// Stand-in for the Prime31 Etcetera plug-in (Android): EtceteraAndroid, which writes each call to the log.
using UnityEngine;

public static class EtceteraAndroid
{
	public static void askForReview(int launchesUntilPrompt, int hoursUntilFirstPrompt, int hoursBetweenPrompts, string title, string message, bool isAmazonAppStore)
	{
		Debug.Log("Etcetera: ask for review after " + launchesUntilPrompt + " launches, " + hoursUntilFirstPrompt + "h first, " + hoursBetweenPrompts + "h between: " + title + " - " + message);
	}
}
