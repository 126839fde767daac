// Stand-in for the Prime31 Google Play Game Services plug-in: PlayGameServices, sign-in and leaderboards kept in memory.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// No one is signed in until the host or a test calls SignInForHost: that player then accepts
/// authenticate(); signOut() ends the session. Without a session, leaderboard calls fail through
/// their failed events. Higher scores are better; submissions are kept for the process with
/// their time, so Today and ThisWeek (the last 7 days) count only recent ones. A social load
/// holds only the signed-in player (no circles are known). Events are raised synchronously.
/// </summary>
public static class PlayGameServices
{
	private class Submission
	{
		public string playerId;
		public string displayName;
		public long value;
		public DateTime time;
	}

	private static string playerId;
	private static string playerName;
	private static bool signedIn;
	private static Dictionary<string, List<Submission>> leaderboards = new Dictionary<string, List<Submission>>();

	/// <summary>
	/// Host-side, not part of the plug-in: the player on the device who accepts the next sign-in.
	/// </summary>
	public static void SignInForHost(string id, string displayName)
	{
		signedIn = false;
		playerId = id;
		playerName = displayName;
	}

	public static void init(string clientId, bool requestAppStateScope, bool fetchMetadataAfterAuthentication, bool pauseUnityWhileShowingFullScreenViews)
	{
		Debug.Log("Google Play Games: init " + clientId);
	}

	public static void authenticate()
	{
		if (playerId == null)
		{
			GPGManager.RaiseAuthenticationFailed("No Google account is signed in on this device");
			return;
		}
		signedIn = true;
		GPGManager.RaiseAuthenticationSucceeded(playerName);
	}

	public static bool isSignedIn()
	{
		return signedIn;
	}

	public static void signOut()
	{
		signedIn = false;
	}

	public static void submitScore(string leaderboardId, long score)
	{
		if (!signedIn)
		{
			GPGManager.RaiseSubmitScoreFailed(leaderboardId, "Not signed in");
			return;
		}
		List<Submission> submissions;
		if (!leaderboards.TryGetValue(leaderboardId, out submissions))
		{
			submissions = new List<Submission>();
			leaderboards.Add(leaderboardId, submissions);
		}
		long best = long.MinValue;
		for (int i = 0; i < submissions.Count; i++)
		{
			if (submissions[i].playerId == playerId && submissions[i].value > best)
				best = submissions[i].value;
		}
		Submission submission = new Submission();
		submission.playerId = playerId;
		submission.displayName = playerName;
		submission.value = score;
		submission.time = DateTime.Now;
		submissions.Add(submission);

		Dictionary<string, object> report = new Dictionary<string, object>();
		report.Add("leaderboardId", leaderboardId);
		report.Add("playerId", playerId);
		report.Add("score", score);
		report.Add("newBest", score > best);
		GPGManager.RaiseSubmitScoreSucceeded(leaderboardId, report);
	}

	/// <summary>
	/// Each player's best score in the time scope, best first.
	/// </summary>
	public static void loadScoresForLeaderboard(string leaderboardId, GPGLeaderboardTimeScope timeScope, bool isSocial, bool personalWindow)
	{
		if (!signedIn)
		{
			GPGManager.RaiseLoadScoresFailed(leaderboardId, "Not signed in");
			return;
		}
		DateTime from = DateTime.MinValue;
		if (timeScope == GPGLeaderboardTimeScope.Today)
			from = DateTime.Now.Date;
		else if (timeScope == GPGLeaderboardTimeScope.ThisWeek)
			from = DateTime.Now.AddDays(-7);

		List<GPGScore> scores = new List<GPGScore>();
		List<Submission> submissions;
		if (leaderboards.TryGetValue(leaderboardId, out submissions))
		{
			for (int i = 0; i < submissions.Count; i++)
			{
				Submission s = submissions[i];
				if (s.time < from || (isSocial && s.playerId != playerId))
					continue;
				GPGScore existing = null;
				for (int j = 0; j < scores.Count; j++)
				{
					if (scores[j].playerId == s.playerId)
						existing = scores[j];
				}
				if (existing == null)
				{
					existing = new GPGScore();
					existing.leaderboardId = leaderboardId;
					existing.playerId = s.playerId;
					existing.value = long.MinValue;
					scores.Add(existing);
				}
				if (s.value > existing.value)
				{
					existing.value = s.value;
					existing.displayName = s.displayName;
				}
			}
		}
		scores.Sort(delegate(GPGScore a, GPGScore b)
		{
			int order = b.value.CompareTo(a.value);
			return order != 0 ? order : string.CompareOrdinal(a.playerId, b.playerId);
		});
		GPGManager.RaiseLoadScoresSucceeded(scores);
	}
}
