/*
 * Two test classes cover start-up and developer tools. ObbBootTests points the boot component at
 * an expansion-file directory through the ARENA_OBB_DIR environment variable and captures every
 * log line. It then checks whether the first scene loads, a fetch is logged or the error panel
 * appears, and Dispose clears the variable again. DevToolTests drives DevCheats by sending message
 * names in order and restarts the engine to check which progress survives. It also exercises the
 * debug log viewer, the ball spawners and the test switcher by stepping time and inspecting the
 * objects they create.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class ObbBootTests : GameTest, IDisposable
{
	private readonly List<string> log = new List<string>();
	private GameObject panel;
	private GameObject loading;

	private DownloadObb Boot(string obbDir)
	{
		// Setting the variable to null removes it, which gives the no-storage case.
		Environment.SetEnvironmentVariable("ARENA_OBB_DIR", obbDir);
		// Every log message is kept so the tests can look for fetch, event and URL lines.
		Application.RegisterLogCallback(delegate(string text, string stack, LogType type)
		{
			log.Add(text);
		});
		panel = new GameObject("SomethingWentWrong");
		loading = new GameObject("Loading");
		DownloadObb obb = new GameObject("DownloadObb").AddComponent<DownloadObb>();
		obb.somethingWentWrong = panel;
		obb.loadingObject = loading;
		obb.firstSceneName = "LoadGame";
		// Run(0.1) gives the boot its first frames before the caller asserts.
		Run(0.1f);
		return obb;
	}

	private string ObbFile(string name)
	{
		// Creates DataDir/obb if needed, writes a small file under the given name and returns the
		// directory, so one call both seeds a file and yields the path passed to Boot.
		string dir = Directory.CreateDirectory(Path.Combine(DataDir, "obb")).FullName;
		File.WriteAllText(Path.Combine(dir, name), "obb");
		return dir;
	}

	/// <summary>
	/// Because the class lists IDisposable itself, this method, not the base one, implements it. It
	/// clears the process-wide variable so the variable cannot reach later tests, then runs the
	/// base cleanup.
	/// </summary>
	public new void Dispose()
	{
		Environment.SetEnvironmentVariable("ARENA_OBB_DIR", null);
		base.Dispose();
	}

	[Fact]
	public void APresentExpansionFileLoadsTheFirstScene()
	{
		Boot(ObbFile("main.3.com.example.arena.obb"));
		Assert.Equal("LoadGame", Application.loadedLevelName);
		Assert.DoesNotContain(log, l => l.Contains("fetch OBB"));
	}

	[Fact]
	public void AMissingExpansionFileIsFetchedAndTheBootWaitsForIt()
	{
		// Only a patch file exists, so the main file counts as missing.
		string dir = ObbFile("patch.3.com.example.arena.obb");
		Boot(dir);
		Run(3f);
		// Over 3 s the fetch and the failure event must each be logged exactly once, so the boot
		// does not repeat them while it waits.
		Assert.Single(log.FindAll(l => l.Contains("fetch OBB into " + dir)));
		Assert.Single(log.FindAll(l => l == "Flurry: event Download failed (file was not found)"));
		Assert.NotEqual("LoadGame", Application.loadedLevelName);
		// Writing the main file mid-wait lets the boot finish within 0.6 s without another Boot
		// call.
		ObbFile("main.3.com.example.arena.obb");
		Run(0.6f);
		Assert.Equal("LoadGame", Application.loadedLevelName);
	}

	[Fact]
	public void WithoutStorageTheErrorPanelOffersSupportAndQuit()
	{
		// With no directory there is no storage: the error panel shows, the loading object hides
		// and a storage event is logged.
		DownloadObb obb = Boot(null);
		Run(1f);
		Assert.True(panel.activeSelf);
		Assert.False(loading.activeSelf);
		Assert.Contains("Flurry: event Storage Not Available", log);
		obb.SendMessage("PressedSupport");
		Assert.Contains(log, l => l.StartsWith("Application.OpenURL: mailto:"));
		// Support opens a mailto link without quitting; only Quit sets QuitRequested, and no scene
		// is loaded.
		Assert.False(Engine.QuitRequested);
		obb.SendMessage("PressedQuit");
		Assert.True(Engine.QuitRequested);
		Assert.Equal("", Application.loadedLevelName);
	}

	[Fact]
	public void TheObbLoadingSpinnerTurnsBackwardsAt125DegreesASecond()
	{
		OBBLoadingPanelController spinner = new GameObject("Loading").AddComponent<OBBLoadingPanelController>();
		spinner.LoadingSprite = new GameObject("Spinner");
		Run(1f);
		// Turning backwards at 125 degrees a second, one second leaves z at -125, which
		// eulerAngles reports as 360 - 125 = 235.
		Assert.Equal(235f, spinner.LoadingSprite.transform.eulerAngles.z, 1);
	}
}

public class DevToolTests : GameTest
{
	private static void Managers()
	{
		// InitManagers builds the boot managers, and Run(0.1) lets them start before cheats are
		// sent.
		InitManagers();
		Run(0.1f);
	}

	private static void Cheats(params string[] messages)
	{
		// Messages reach a fresh DevCheats object in order, so a select must come before the
		// cheats that act on it.
		GameObject go = new GameObject("DevCheats");
		go.AddComponent<DevCheats>();
		foreach (string message in messages)
		{
			go.SendMessage(message);
		}
	}

	private static ScoreLevel Level(LevelName name)
	{
		return ChallengeManager.Instance.GetLevel(name);
	}

	private static int Medals(LevelName name)
	{
		return ChallengeManager.Instance.NumCompletedChallenges(Level(name));
	}

	private static void Restart()
	{
		// Because of the reset and fresh managers, assertions after Restart see only what the
		// cheats stored, not state left in memory.
		Engine.Reset();
		Managers();
	}

	[Fact]
	public void DevCheatsUnlockSetStarsAndMedalsAndLockAllWipesProgress()
	{
		Managers();
		// SelectLevel2 picks the level that the star and medal cheats then change, checked below
		// on Silversurfer.
		Cheats("UnlockAll", "SelectLevel2", "Set2Star", "Set3Medal");
		Restart();
		foreach (Level l in GameManager.Instance.Levels)
		{
			Assert.False(l.Locked);
		}
		// Two stars show as a 20000 highscore with the two-star flag set and the three-star flag
		// not.
		Assert.Equal(20000, Level(LevelName.Silversurfer).Highscore);
		Assert.True(Level(LevelName.Silversurfer).IsTwoStarUnlocked);
		Assert.False(Level(LevelName.Silversurfer).IsThreeStarUnlocked);
		Assert.Equal(3, Medals(LevelName.Silversurfer));

		// LockAll wipes highscore and medals at once. After a restart only Superman is unlocked
		// and no challenge is completed.
		Cheats("LockAll");
		Assert.Equal(0, Level(LevelName.Silversurfer).Highscore);
		Assert.Equal(0, Medals(LevelName.Silversurfer));
		Restart();
		Assert.False(GameManager.Instance.GetLevel(LevelName.Superman).Locked);
		Assert.True(Level(LevelName.Silversurfer).Locked);
		Assert.True(Level(LevelName.Loki).Locked);
		Assert.Equal(0, Level(LevelName.Silversurfer).Highscore);
		Assert.Equal(0, ChallengeManager.Instance.NumCompletedChallenges());
	}

	[Fact]
	public void LockAndUnlockFollowTheSelectedLevel()
	{
		Managers();
		// Lock and Unlock act on the level selected last, and UnlockAll runs first, so any level
		// asserted locked below was locked by these cheats.
		Cheats("UnlockAll", "SelectLevel4", "Lock", "SelectLevel6", "Unlock");
		Assert.False(Level(LevelName.Wolverine).Locked);
		Assert.True(Level(LevelName.Batman).Locked);
		Assert.True(Level(LevelName.Catwoman).Locked);
		Assert.False(Level(LevelName.Ironman).Locked);
		Assert.True(Level(LevelName.Aquaman).Locked);
	}

	[Fact]
	public void MedalCheatsGiveAnExactCountAndSkipBonusLevels()
	{
		Managers();
		// Set1Medal after Set5Medal leaves exactly 1 medal, so the count is set rather than added.
		// The star cheat after SelectLevel10 must leave Riddler's highscore at 0.
		Cheats("SelectLevel3", "Set5Medal", "Set1Medal", "SelectLevel10", "Set3Star");
		Assert.Equal(1, Medals(LevelName.Wolverine));
		Assert.Equal(0, Level(LevelName.Riddler).Highscore);
	}

	[Fact]
	public void DebugLogViewerShowsTheLatestLinesFirstUntilEightQuietSeconds()
	{
		new GameObject("Camera").AddComponent<DebugLogViewer>();
		Debug.Log("first");
		Debug.LogError("second");
		Engine.Step(0.02f);
		// Both lines are shown as one string, newest first, each prefixed with its log type.
		Assert.Equal(new string[] { "[Error] second\n[Log] first\n" }, GUI.Shown.ToArray());
		// Eight quiet seconds hide the viewer. With the DebugLog control focused it stays up past
		// 10 s, and it hides 8 s after focus is cleared.
		Run(8.1f);
		Assert.Empty(GUI.Shown);
		Debug.Log("third");
		GUI.FocusControl("DebugLog");
		Run(10f);
		Assert.StartsWith("[Log] third\n", GUI.Shown[0]);
		GUI.FocusControl(null);
		Run(8.1f);
		Assert.Empty(GUI.Shown);
	}

	private static GameObject Momo()
	{
		GameObject momo = new GameObject("Momo");
		GameObject ball = new GameObject("Ball");
		ball.transform.parent = momo.transform;
		ball.AddComponent<Rigidbody>().mass = 2f;
		BallController controller = momo.AddComponent<BallController>();
		controller.BallMomoPrefab = ball;
		// The controller points at its own child's body, so when Unity instantiates the prefab
		// each clone's PinballRigidBody refers to that clone's ball.
		controller.PinballRigidBody = ball.rigidbody;
		return momo;
	}

	/// <summary>
	/// Collects speeds of spawned clones only, matched by clone name, and sorts them so the
	/// assertions don't depend on find order.
	/// </summary>
	private static List<float> SpawnedSpeeds()
	{
		List<float> speeds = new List<float>();
		foreach (BallController b in GameObject.FindObjectsOfType(typeof(BallController)))
		{
			if (b.name == "Momo(Clone)")
			{
				speeds.Add(b.PinballRigidBody.velocity.magnitude);
			}
		}
		speeds.Sort();
		return speeds;
	}

	[Fact]
	public void SpawnGuakasLaunchesBallsWithRisingPlungerForceUpToItsLimit()
	{
		SpawnGuakas spawner = new GameObject("Spawner").AddComponent<SpawnGuakas>();
		spawner.transform.position = new Vector3(5f, 0f, 0f);
		spawner.Momo = Momo();
		spawner.plunger = new GameObject("Plunger").AddComponent<Plunger>();
		// With a wait of 5 fixed updates and a cap of 2 balls, the first ball appears within 0.12
		// s.
		spawner.waitNrOfFixedUpdate = 5;
		spawner.maxNrMomos = 2;
		Run(0.12f);
		GameObject ball = GameObject.Find("Momo(Clone)");
		Assert.Equal(new Vector3(5f, 0f, 0f), ball.transform.position);
		// The first ball launches along +z at 101.25. The second, 2 s on, goes 253.125, 2.5 times
		// faster, and no third appears at the cap of 2.
		Assert.Equal(new Vector3(0f, 0f, 101.25f), ball.GetComponent<BallController>().PinballRigidBody.velocity);
		Run(2f);
		Assert.Equal(new float[] { 101.25f, 253.125f }, SpawnedSpeeds());
		// Holding R removes every spawned ball in one step.
		Input.SetKey(KeyCode.R, true);
		Engine.Step(0.02f);
		Assert.Empty(SpawnedSpeeds());
		// After the reset the spawner fills up again.
		Input.SetKey(KeyCode.R, false);
		Run(0.1f);
		// The refilled first ball is back at 101.25, so the rising force starts over after the
		// reset.
		Assert.Equal(new float[] { 101.25f }, SpawnedSpeeds());
	}

	[Fact]
	public void SpawnMomosShootsABallAlongItsDirectionWithAFlipperOnItsOwnLayer()
	{
		// A right-flipper-named object with a Paddle child, which the spawner copies onto each
		// ball's layer.
		GameObject flipper = new GameObject("Right Flipper_prefab");
		new GameObject("Paddle").transform.parent = flipper.transform;
		SpawnMomos spawner = new GameObject("Spawner").AddComponent<SpawnMomos>();
		spawner.Momo = Momo();
		spawner.direction = new GameObject("Direction");
		spawner.direction.transform.parent = spawner.transform;
		spawner.direction.transform.localPosition = new Vector3(0f, 0f, 1f);
		spawner.waitNrOfFixedUpdate = 100;
		spawner.maxNrMomos = 1;
		Engine.Step(0.02f);
		Rigidbody body = GameObject.Find("Momo(Clone)").GetComponent<BallController>().PinballRigidBody;
		Assert.Equal(12, body.gameObject.layer);
		// The velocity equals the Direction child's local offset, (0, 0, 1).
		Assert.Equal(new Vector3(0f, 0f, 1f), body.velocity);
		GameObject copy = GameObject.Find("Right Flipper_prefab(Clone)");
		Assert.Equal(12, copy.layer);
		Assert.Equal(12, copy.transform.GetChild(0).gameObject.layer);
		Assert.True(copy.transform.GetChild(0).gameObject.activeSelf);
		// The original flipper is hidden, while the copy and its child are active.
		Assert.False(flipper.activeSelf);
		// 100 steps on, the next ball comes on the next layer; the first, one over the limit, goes
		// with its flipper copy.
		Run(2f);
		// Unity's == treats destroyed objects as null, which Assert.Null would not. 100 fixed
		// steps of 0.02 s fit in the 2 s run.
		Assert.True(body == null);
		Assert.True(copy == null);
		Assert.Equal(13, GameObject.Find("Momo(Clone)").GetComponent<BallController>().PinballRigidBody.gameObject.layer);
		Assert.Equal(13, GameObject.Find("Right Flipper_prefab(Clone)").layer);
	}

	[Fact]
	public void TestSwitcherShowsOneTestAndTabMovesOnWrappingAndClearsBalls()
	{
		GameObject[] tests = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			tests[i] = new GameObject("Test" + i);
			new GameObject("Table").transform.parent = tests[i].transform;
		}
		TestSwitcher switcher = new GameObject("TestSwitcher").AddComponent<TestSwitcher>();
		switcher.tests = tests;
		// This object carries the clone name so the test can check that switching clears spawned
		// balls.
		new GameObject("Momo(Clone)");
		Engine.Step(0.02f);
		Assert.True(tests[0].transform.GetChild(0).gameObject.activeInHierarchy);
		Assert.False(tests[1].activeSelf);
		// Each pass presses and releases Tab; index goes 1, 2, then wraps to 0, and the previous
		// test, at (i + 2) % 3, is inactive.
		for (int i = 1; i <= 3; i++)
		{
			Input.SetKey(KeyCode.Tab, true);
			Engine.Step(0.02f);
			Input.SetKey(KeyCode.Tab, false);
			Engine.Step(0.02f);
			Assert.Equal(i % 3, switcher.index);
			Assert.True(tests[i % 3].transform.GetChild(0).gameObject.activeInHierarchy);
			Assert.False(tests[(i + 2) % 3].activeSelf);
		}
		Assert.Null(GameObject.Find("Momo(Clone)"));
	}
}
