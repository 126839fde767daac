// Stand-in for the Prime31 Facebook plug-in: FacebookCombo, the session calls (login, permissions, logout, access token, dialogs).
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// No one is signed in until the host or a test calls SignInForHost: that person then accepts
/// every login. A login opens a session (sessionOpenedEvent) with a new access token; logout
/// closes it. Without a signed-in person a login raises loginFailedEvent. Events are raised
/// synchronously, inside the call.
/// </summary>
public static class FacebookCombo
{
	private static string userId;
	private static string userName;
	private static List<string> friendIds = new List<string>();
	private static List<string> friendNames = new List<string>();
	private static bool sessionOpen;
	private static string accessToken;
	private static int sessionCount;

	/// <summary>
	/// Host-side, not part of the plug-in: the person on the device who accepts the next login.
	/// Replaces any earlier person (and closes their session and forgets their friends).
	/// </summary>
	public static void SignInForHost(string id, string name)
	{
		ResetForHost();
		userId = id;
		userName = name;
	}

	/// <summary>
	/// Host-side, not part of the plug-in: adds a friend of the signed-in person, answered by
	/// graph requests for "me/friends" and for the friend's id.
	/// </summary>
	public static void AddFriendForHost(string id, string name)
	{
		friendIds.Add(id);
		friendNames.Add(name);
	}

	/// <summary>
	/// Host-side, not part of the plug-in: no one signed in, no session, no friends.
	/// </summary>
	public static void ResetForHost()
	{
		userId = null;
		userName = null;
		friendIds.Clear();
		friendNames.Clear();
		sessionOpen = false;
		accessToken = null;
		sessionCount = 0;
	}

	public static void init()
	{
		Debug.Log("Facebook: init");
	}

	public static void login()
	{
		OpenSession();
	}

	public static void loginWithReadPermissions(string[] permissions)
	{
		OpenSession();
	}

	public static void reauthorizeWithReadPermissions(string[] permissions)
	{
		Reauthorize();
	}

	public static void reauthorizeWithPublishPermissions(string[] permissions, FacebookSessionDefaultAudience defaultAudience)
	{
		Reauthorize();
	}

	public static void logout()
	{
		sessionOpen = false;
		accessToken = null;
	}

	public static bool isSessionValid()
	{
		return sessionOpen;
	}

	/// <summary>
	/// The open session's token, or null without a session.
	/// </summary>
	public static string getAccessToken()
	{
		return accessToken;
	}

	public static void showDialog(string dialogType, Dictionary<string, string> options)
	{
		string text = "Facebook: dialog " + dialogType;
		if (options != null)
		{
			foreach (KeyValuePair<string, string> pair in options)
				text += " " + pair.Key + "=" + pair.Value;
		}
		Debug.Log(text);
	}

	private static void OpenSession()
	{
		if (userId == null)
		{
			FacebookManager.RaiseLoginFailed("No Facebook account is signed in on this device");
			return;
		}
		sessionCount++;
		sessionOpen = true;
		accessToken = "fb-token-" + userId + "-" + sessionCount;
		FacebookManager.RaiseSessionOpened();
	}

	private static void Reauthorize()
	{
		if (!sessionOpen)
		{
			FacebookManager.RaiseReauthorizationFailed("No open Facebook session");
			return;
		}
		FacebookManager.RaiseReauthorizationSucceeded();
	}

	/// <summary>
	/// The Facebook user id of the open session when the token is its token, else null.
	/// </summary>
	internal static string UserIdForAccessToken(string token)
	{
		if (!sessionOpen || token == null || token != accessToken)
			return null;
		return userId;
	}

	internal static string SignedInUserId
	{
		get { return sessionOpen ? userId : null; }
	}

	internal static string SignedInUserName
	{
		get { return sessionOpen ? userName : null; }
	}

	/// <summary>
	/// The friend's name, or null when the id is not a friend of the signed-in person.
	/// </summary>
	internal static string FriendName(string id)
	{
		int index = friendIds.IndexOf(id);
		return index >= 0 ? friendNames[index] : null;
	}

	internal static List<string> FriendIds
	{
		get { return new List<string>(friendIds); }
	}
}
