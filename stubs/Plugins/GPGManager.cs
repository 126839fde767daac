// Stand-in for the Prime31 Google Play Game Services plug-in: GPGManager, the events that report sign-in and leaderboard results.
using System;
using System.Collections.Generic;

public static class GPGManager
{
	public static event Action<string> authenticationSucceededEvent;
	public static event Action<string> authenticationFailedEvent;
	public static event Action<List<GPGScore>> loadScoresSucceededEvent;
	public static event Action<string, string> loadScoresFailedEvent;
	public static event Action<string, Dictionary<string, object>> submitScoreSucceededEvent;
	public static event Action<string, string> submitScoreFailedEvent;

	internal static void RaiseAuthenticationSucceeded(string playerName)
	{
		if (authenticationSucceededEvent != null)
			authenticationSucceededEvent(playerName);
	}

	internal static void RaiseAuthenticationFailed(string error)
	{
		if (authenticationFailedEvent != null)
			authenticationFailedEvent(error);
	}

	internal static void RaiseLoadScoresSucceeded(List<GPGScore> scores)
	{
		if (loadScoresSucceededEvent != null)
			loadScoresSucceededEvent(scores);
	}

	internal static void RaiseLoadScoresFailed(string leaderboardId, string error)
	{
		if (loadScoresFailedEvent != null)
			loadScoresFailedEvent(leaderboardId, error);
	}

	internal static void RaiseSubmitScoreSucceeded(string leaderboardId, Dictionary<string, object> report)
	{
		if (submitScoreSucceededEvent != null)
			submitScoreSucceededEvent(leaderboardId, report);
	}

	internal static void RaiseSubmitScoreFailed(string leaderboardId, string error)
	{
		if (submitScoreFailedEvent != null)
			submitScoreFailedEvent(leaderboardId, error);
	}
}
