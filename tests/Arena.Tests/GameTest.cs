using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the stand-in engine afresh, with a saved-data folder of its own and an empty
/// server.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly string DataDir;

	protected GameTest()
	{
		DataDir = Path.Combine(Path.GetTempPath(), "arena-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(DataDir);
		Environment.SetEnvironmentVariable("ARENA_DATA_DIR", DataDir);
		Engine.Reset();
		PlayerIOClient.BigDB.ResetAll();
	}

	/// <summary>The boot scene's InitManagers, its three prefabs set before it wakes.</summary>
	protected static void InitManagers()
	{
		GameObject go = new GameObject("InitManagers");
		go.SetActive(false);
		InitManagers init = go.AddComponent<InitManagers>();
		init.GameMngr = (GameObject)Resources.Load("Managers/GameManagers");
		init.AchievementManager = (GameObject)Resources.Load("Managers/AchievementManager");
		init.AnimationCurves = (GameObject)Resources.Load("Managers/AnimationCurves");
		go.SetActive(true);
	}

	/// <summary>
	/// After a frame (the ChallengeManager gathers its challenges in Start), the level is made the
	/// current one and its challenges are completed in rank order, as a player would, until the one
	/// of the given type is the active one.
	/// </summary>
	protected static T ActiveChallenge<T>(LevelName name) where T : Challenge
	{
		Engine.Step(0.02f);
		GameManager.Instance.CurrentLevel = GameManager.Instance.GetLevel(name);
		ChallengeManager challenges = ChallengeManager.Instance;
		ScoreLevel level = challenges.GetLevel(name);
		while (!(challenges.ActiveChallenge(level) is T))
		{
			challenges.CompleteChallenge(challenges.ActiveChallenge(level));
		}
		return (T)challenges.ActiveChallenge(level);
	}

	/// <summary>Ends the level through the ChallengeManager; the challenge's result is saved with it.</summary>
	protected static bool LevelCompleted(Challenge challenge)
	{
		ChallengeManager.Instance.OnLevelCompleted();
		Assert.Equal(challenge.Completed, Array.IndexOf(ProgressionManager.Instance.GetCompletedChallenges(), challenge.ID) >= 0);
		return challenge.Completed;
	}

	/// <summary>Runs frames of the given length until the given game time has passed.</summary>
	protected static void Run(float seconds, float frame = 0.02f)
	{
		for (float t = 0f; t < seconds - 1e-4f; t += frame)
		{
			Engine.Step(frame);
		}
	}

	public void Dispose()
	{
		Engine.Reset();
		try
		{
			Directory.Delete(DataDir, true);
		}
		catch (IOException)
		{
		}
	}
}
