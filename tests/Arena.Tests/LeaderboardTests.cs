/*
 * Drives the PellaLix leaderboard and external config through simulated devices that share one
 * server. Each Device call resets the engine, so only saved data and server records carry across
 * it. The tests rely on that to show best-first ordering and friend filtering, an offline score
 * kept and sent later, and config cached for offline use.
 */
using System.Collections.Generic;
using Arena.Config;
using Arena.Leaderboards;
using Arena.Services;
using PlayerIOClient;
using UnityEngine;
using Xunit;

public class LeaderboardTests : GameTest
{
	// A (re)started device: Facebook holds the given person (and friends, id then name), the boot scene's PellaLix wakes, the player signs in.
	private static Leaderboard Device(string id, string name, params string[] friends)
	{
		Engine.Reset();
		FacebookCombo.SignInForHost(id, name);
		// Friends come as flat id, name pairs, hence the step of two; the array must have an even
		// length.
		for (int i = 0; i < friends.Length; i += 2)
		{
			FacebookCombo.AddFriendForHost(friends[i], friends[i + 1]);
		}
		new GameObject("PellaLix").AddComponent<PellaLix>();
		PellaLix.Instance.Services.GetService(Service.Facebook).Authenticate(delegate(bool ok, string message) { });
		return PellaLix.Instance.Leaderboard;
	}

	private static void Post(Leaderboard board, int score)
	{
		bool sent = false;
		// The Assert below passes only if the callback has run before SetLeaderboardHighScore
		// returns.
		board.SetLeaderboardHighScore(1, LeaderboardType.PellaLix, "Superman", score, delegate(int id, bool ok, string message) { sent = ok; });
		Assert.True(sent);
	}

	private static string[] Read(UserScope scope, string level)
	{
		GetScoreParameters p = new GetScoreParameters(LeaderboardType.PellaLix, level);
		p.userScope = scope;
		ScoreHolder[] rows = null;
		// The loop reads rows at once, so GetScoreData must call back before it returns.
		PellaLix.Instance.Leaderboard.GetScoreData(0, p, delegate(int id, ScoreHolder[] scores, string message) { rows = scores; });
		List<string> text = new List<string>();
		foreach (ScoreHolder row in rows)
		{
			text.Add(row.UserName + " " + row.Score.NumaricScore + (row.IsUser ? " (me)" : ""));
		}
		return text.ToArray();
	}

	// The level scene: the managers prefab, the level being played, and its PointsManager.
	private static PointsManager Level(LevelName level)
	{
		Object.Instantiate(Resources.Load("Managers/GameManagers"));
		GameManager.Instance.CurrentLevel = GameManager.Instance.GetLevel(level);
		GameObject pling = new GameObject("PointsPling");
		pling.AddComponent<TextMesh>();
		pling.AddComponent<PointsPling>();
		PointsManager points = new GameObject("PointsManager").AddComponent<PointsManager>();
		points.PointsPlingPrefab = pling;
		// Five 0.02 s frames give the new objects time to run before points are added.
		Run(0.1f);
		return points;
	}

	[Fact]
	public void ScoresOfSeveralPlayersAreReadBackBestFirst()
	{
		Post(Device("1", "Ann"), 300);
		Post(Device("2", "Bob"), 900);
		Leaderboard board = Device("3", "Cid", "1", "Ann");
		Post(board, 500);
		// Cid's later 100 is lower than his 500, and only the 500 is read back below.
		Post(board, 100);
		Assert.Equal(new string[] { "Bob 900", "Cid 500 (me)", "Ann 300" }, Read(UserScope.Global, "Superman"));
		// Friends scope lists Cid and his one listed friend, Ann; Bob is left out.
		Assert.Equal(new string[] { "Cid 500 (me)", "Ann 300" }, Read(UserScope.Friends, "Superman"));
	}

	[Fact]
	public void AScoreMadeOfflineSurvivesARestartAndIsSentOnceOnline()
	{
		Device("1", "Ann");
		PointsManager points = Level(LevelName.Magneto);
		Application.internetReachability = NetworkReachability.NotReachable;
		points.AddPoints(700);
		points.ReportScore();
		// The restart drops everything in memory; the empty read shows the offline 700 never
		// reached the server.
		Device("1", "Ann");
		Assert.Empty(Read(UserScope.Global, "Magneto"));
		points = Level(LevelName.Magneto);
		points.AddPoints(200);
		points.ReportScore();
		// The board shows 700 rather than 200 because this report also sends the saved offline
		// score, which is the better one.
		Assert.Equal(new string[] { "Ann 700 (me)" }, Read(UserScope.Global, "Magneto"));
		Assert.Single(Read(UserScope.Global, "EpisodeOne"));
	}

	[Fact]
	public void ExternalConfigIsReadFromTheServerAndKeptForOffline()
	{
		new Client("admin").BigDB.CreateObject("PlayerObjects", "ExternalConfig", new DatabaseObject().Set("FreeLevels", 3), null, null);
		Device("1", "Ann");
		bool loaded = false;
		PellaLix.Instance.ExternalConfig.LoadConfig(delegate(bool ok, ExternalConfig config, string message) { loaded = ok; });
		Assert.True(loaded);
		Device("1", "Ann");
		Application.internetReachability = NetworkReachability.NotReachable;
		ExternalConfig offline = PellaLix.Instance.ExternalConfig;
		loaded = false;
		// Offline after a restart, the load still succeeds and yields 3, so the config fetched
		// online was kept in saved data.
		offline.LoadConfig(delegate(bool ok, ExternalConfig config, string message) { loaded = ok; });
		Assert.True(loaded);
		Assert.Equal(3, offline.Data["FreeLevels"]);
	}
}
