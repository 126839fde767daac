// Stand-in for the Prime31 Facebook plug-in: FacebookManager, the events that report login and reauthorization results.
using System;

public static class FacebookManager
{
	public static event Action sessionOpenedEvent;
	public static event Action<string> loginFailedEvent;
	public static event Action reauthorizationSucceededEvent;
	public static event Action<string> reauthorizationFailedEvent;

	internal static void RaiseSessionOpened()
	{
		if (sessionOpenedEvent != null)
			sessionOpenedEvent();
	}

	internal static void RaiseLoginFailed(string error)
	{
		if (loginFailedEvent != null)
			loginFailedEvent(error);
	}

	internal static void RaiseReauthorizationSucceeded()
	{
		if (reauthorizationSucceededEvent != null)
			reauthorizationSucceededEvent();
	}

	internal static void RaiseReauthorizationFailed(string error)
	{
		if (reauthorizationFailedEvent != null)
			reauthorizationFailedEvent(error);
	}
}
