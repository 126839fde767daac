// Stand-in for the Prime31 Facebook plug-in: Facebook, graph requests answered from the signed-in person of FacebookCombo.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Answers GET requests while a session is open: "me" (the signed-in person), "me/friends"
/// ({"data": [friends]}), "me/likes/&lt;page&gt;" ({"data": []}, no page is liked) and "&lt;id&gt;" for
/// the person or one of their friends. A profile holds "id", "name" and, when the "fields"
/// argument asks for it, "picture" ({"data": {"url": null, "is_silhouette": true}}: no photo).
/// Anything else answers with an error message and null data. The handler runs synchronously.
/// </summary>
public class Facebook
{
	private static Facebook facebook = new Facebook();

	public static Facebook instance
	{
		get { return facebook; }
	}

	public void graphRequest(string graphPath, Prime31.HTTPVerb httpMethod, Dictionary<string, object> parameters, Action<string, object> completionHandler)
	{
		string error = null;
		object result = null;
		string me = FacebookCombo.SignedInUserId;
		bool picture = AsksForPicture(parameters);

		if (me == null)
			error = "No open Facebook session";
		else if (httpMethod != Prime31.HTTPVerb.GET)
			error = "Only GET graph requests are supported";
		else if (graphPath == "me" || graphPath == me)
			result = Profile(me, FacebookCombo.SignedInUserName, picture);
		else if (graphPath == "me/friends")
		{
			List<object> friends = new List<object>();
			List<string> ids = FacebookCombo.FriendIds;
			for (int i = 0; i < ids.Count; i++)
				friends.Add(Profile(ids[i], FacebookCombo.FriendName(ids[i]), picture));
			Dictionary<string, object> data = new Dictionary<string, object>();
			data.Add("data", friends);
			result = data;
		}
		else if (graphPath.StartsWith("me/likes/", StringComparison.Ordinal))
		{
			Dictionary<string, object> data = new Dictionary<string, object>();
			data.Add("data", new List<object>());
			result = data;
		}
		else if (FacebookCombo.FriendName(graphPath) != null)
			result = Profile(graphPath, FacebookCombo.FriendName(graphPath), picture);
		else
			error = "Unknown graph path '" + graphPath + "'";

		if (error != null)
			Debug.Log("Facebook: graph request " + graphPath + " failed: " + error);
		if (completionHandler != null)
			completionHandler(error, result);
	}

	private static bool AsksForPicture(Dictionary<string, object> parameters)
	{
		object fields;
		if (parameters == null || !parameters.TryGetValue("fields", out fields) || fields == null)
			return false;
		string[] names = fields.ToString().Split(',');
		for (int i = 0; i < names.Length; i++)
		{
			if (names[i].Trim() == "picture")
				return true;
		}
		return false;
	}

	private static Dictionary<string, object> Profile(string id, string name, bool withPicture)
	{
		Dictionary<string, object> profile = new Dictionary<string, object>();
		profile.Add("id", id);
		profile.Add("name", name);
		if (withPicture)
		{
			Dictionary<string, object> pictureData = new Dictionary<string, object>();
			pictureData.Add("url", null);
			pictureData.Add("is_silhouette", true);
			Dictionary<string, object> picture = new Dictionary<string, object>();
			picture.Add("data", pictureData);
			profile.Add("picture", picture);
		}
		return profile;
	}
}
