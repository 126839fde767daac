/*
 * Tests table triggers, the challenges they feed, and loading the external configuration. Every
 * test shares a layer-8 ball collider built in the constructor. AddChallenge instantiates the
 * managers prefab and returns the level's active challenge of the wanted type, and StartLevel
 * starts the current level before contacts are sent. Contacts arrive as OnTriggerEnter or
 * OnCollisionEnter messages, with a default-layer collider playing anything that is not the ball,
 * and LevelCompleted is asked about the challenge at the end.
 */
using System;
using System.Collections.Generic;
using Arena.Config;
using PlayerIOClient;
using UnityEngine;
using Xunit;

public class TriggerTests : GameTest
{
	private readonly Collider ball;

	/// <summary>
	/// xUnit builds a new instance for each test, so each test gets its own ball.
	/// </summary>
	public TriggerTests()
	{
		GameObject momo = new GameObject("Momo");
		momo.layer = 8;
		ball = momo.AddComponent<SphereCollider>();
	}

	// The managers as the GameManagers prefab holds them, on the level whose data holds the challenge under test.
	private static T AddChallenge<T>(LevelName level) where T : Challenge
	{
		UnityEngine.Object.Instantiate(Resources.Load("Managers/GameManagers"));
		return ActiveChallenge<T>(level);
	}

	private static void StartLevel()
	{
		// The current level is cast to ScoreLevel for the challenge manager, and a 0.1 s run
		// follows.
		ChallengeManager.Instance.OnLevelStart((ScoreLevel)GameManager.Instance.CurrentLevel);
		Run(0.1f);
	}

	private static T Add<T>(string name, string tag) where T : Component
	{
		GameObject go = new GameObject(name);
		go.tag = tag;
		// Each helper object is a trigger sphere carrying the given tag.
		go.AddComponent<SphereCollider>().isTrigger = true;
		return go.AddComponent<T>();
	}

	[Fact]
	public void GetAllStarsCompletesWhenTheBallHasPickedUpEveryStar()
	{
		List<Star> stars = new List<Star>();
		for (int i = 0; i < 3; i++)
		{
			stars.Add(Add<Star>("Star" + i, "Untagged"));
		}
		GetAllStarsChallenge challenge = AddChallenge<GetAllStarsChallenge>(LevelName.Silversurfer);
		StartLevel();
		// A collider outside layer 8 plays a non-ball object and must leave the stars unpicked and
		// visible.
		Collider guard = new GameObject("Guard").AddComponent<SphereCollider>();
		foreach (Star star in stars)
		{
			star.SendMessage("OnTriggerEnter", guard);
		}
		Assert.False(stars[0].HasBeenPickedUp);
		Assert.True(stars[0].gameObject.activeSelf);
		foreach (Star star in stars)
		{
			star.SendMessage("OnTriggerEnter", ball);
		}
		// Each picked star hides itself, and with all three taken the challenge completes.
		Assert.True(stars[2].HasBeenPickedUp);
		Assert.False(stars[2].gameObject.activeSelf);
		Assert.True(LevelCompleted(challenge));
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void SlalomCompletesThroughItsGatesUnlessASecretStarIsTaken(bool takeStar)
	{
		Star secret = Add<Star>("Secret", "Secret Star");
		List<PassTroughTrigger> gates = new List<PassTroughTrigger>();
		for (int i = 0; i < 3; i++)
		{
			gates.Add(Add<PassTroughTrigger>("Gate" + i, "Slalom Trigger"));
		}
		SlalomChallenge challenge = AddChallenge<SlalomChallenge>(LevelName.Silversurfer);
		StartLevel();
		gates[0].SendMessage("OnTriggerEnter", ball);
		gates[1].SendMessage("OnTriggerEnter", ball);
		// A gate passed twice counts once.
		gates[1].SendMessage("OnTriggerEnter", ball);
		// Three gates with two distinct ones passed leaves 3 - 2 = 1.
		Assert.Equal("1 gates left", challenge.Formatted_Update_Sentence);
		gates[2].SendMessage("OnTriggerEnter", new GameObject("Guard").AddComponent<SphereCollider>());
		if (takeStar)
		{
			secret.SendMessage("OnTriggerEnter", ball);
		}
		Assert.True(gates[1].IsTriggered);
		Assert.False(gates[2].IsTriggered);
		gates[2].SendMessage("OnTriggerEnter", ball);
		// Taking the secret star must keep the slalom from completing even after the last gate.
		Assert.Equal(!takeStar, LevelCompleted(challenge));
	}

	[Fact]
	public void LootboxDropsAtMostMaxStarsAndGolddiggerCountsThePickups()
	{
		GameObject lootStar = new GameObject("LootStar");
		lootStar.AddComponent<SphereCollider>().isTrigger = true;
		lootStar.AddComponent<LootStar>();
		// The loot template is deactivated so that FindObjectsOfType, which skips inactive
		// objects, counts only the dropped copies.
		lootStar.SetActive(false);
		GameObject boxObject = new GameObject("Lootbox");
		boxObject.AddComponent<SphereCollider>();
		Lootbox box = boxObject.AddComponent<Lootbox>();
		box.LootPrefab = lootStar;
		box.MaxStars = 2;
		GolddiggerChallenge challenge = AddChallenge<GolddiggerChallenge>(LevelName.Catwoman);
		StartLevel();
		for (int i = 0; i < 3; i++)
		{
			// Three hits, but MaxStars 2 caps the drop at two stars, each above y = 0.
			box.SendMessage("OnCollisionEnter", new Collision(ball));
		}
		Run(0.5f);
		LootStar[] dropped = UnityEngine.Object.FindObjectsOfType<LootStar>();
		Assert.Equal(2, dropped.Length);
		foreach (LootStar star in dropped)
		{
			Assert.True(star.transform.position.y > 0f);
			star.SendMessage("OnTriggerEnter", ball);
		}
		// Picking up both removes them; the box counts 2, and the Golddigger challenge on Catwoman
		// completes.
		Assert.Equal(2, box.NumberOfStarsPickedUp);
		Assert.Empty(UnityEngine.Object.FindObjectsOfType<LootStar>());
		Assert.True(LevelCompleted(challenge));
	}

	[Fact]
	public void BreakableCageFiresOnceForTwoBallsInOneFrame()
	{
		GameObject fry = new GameObject("Fry");
		fry.AddComponent<Animation>();
		GameObject cageObject = new GameObject("Cage");
		cageObject.AddComponent<SphereCollider>();
		BreakableCage cage = cageObject.AddComponent<BreakableCage>();
		cage.Fry = fry;
		int fired = 0;
		cage.Triggered += delegate(GameTrigger trigger, EventArgs args) { fired++; };
		// Two hits in one frame fire Triggered once, and the next step destroys the cage; cage ==
		// null relies on Unity's destroyed-object equality.
		cage.SendMessage("OnCollisionEnter", new Collision(ball));
		cage.SendMessage("OnCollisionEnter", new Collision(ball));
		Run(0.02f);
		Assert.Equal(1, fired);
		Assert.True(cage == null);
	}

	[Fact]
	public void ExternalConfigKeepsTheServerConfigForOfflineUse()
	{
		// Writes four values into the ExternalConfig object on the server so the online load has
		// them to fetch.
		PlayerIO.Connect("game", "Public", "admin", null, null, delegate(Client client)
		{
			client.BigDB.LoadOrCreate("PlayerObjects", "ExternalConfig", delegate(DatabaseObject o)
			{
				o.Set("Mode", "arena").Set("Lives", 5).Set("Speed", 1.5f).Set("Ads", false);
				client.BigDB.SaveChanges(false, true, new DatabaseObject[] { o }, null, null);
			}, null);
		}, null);
		Dictionary<string, object> online = loadConfig();
		// The reset and the unreachable network make the second load come from what the first one
		// kept.
		Engine.Reset();
		Application.internetReachability = NetworkReachability.NotReachable;
		Dictionary<string, object> offline = loadConfig();
		Assert.Equal(4, online.Count);
		Assert.Equal<object>(5, online["Lives"]);
		Assert.Equal(online, offline);
		Assert.Equal<object>(1.5f, offline["Speed"]);
	}

	private static Dictionary<string, object> loadConfig()
	{
		Dictionary<string, object> loaded = null;
		new GameObject("PellaLix").AddComponent<PellaLix>();
		// The callback must run before LoadConfig returns, since loaded is asserted non-null right
		// after. Data is copied so each load's result stands alone.
		PellaLix.Instance.ExternalConfig.LoadConfig(delegate(bool ok, ExternalConfig config, string error)
		{
			Assert.True(ok, error);
			loaded = new Dictionary<string, object>(config.Data);
		});
		Assert.NotNull(loaded);
		return loaded;
	}
}
