/*
 * Builds single boss and arena setups from bare game objects and drives them with sent messages
 * and timed runs. Momo stands in for the ball. State and Fsm build a PlayMaker state machine whose
 * transitions map event names to target states. Inactive adds a component to an inactive object so
 * its fields can be set before it wakes. Each test then advances time and checks the state that
 * the FSM or component reaches.
 */
using System.Collections.Generic;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using Xunit;

public class BossTests : GameTest
{
	/// <summary>
	/// The returned collider is the one the tests pass in OnTriggerEnter messages and wrap in
	/// Collision objects. It carries tag Momo and layer 8, the same as the ball in EnemyTests.
	/// </summary>
	private static Collider Momo(Vector3 position)
	{
		GameObject momo = new GameObject("Momo");
		momo.tag = "Momo";
		momo.layer = 8;
		momo.transform.position = position;
		return momo.AddComponent<SphereCollider>();
	}

	/// <summary>
	/// Transitions are read in pairs of event name then target state, for example ("FINISHED",
	/// "Two"). An odd count makes transitions[i + 1] run past the end and throw. A null action
	/// gives a state with no actions.
	/// </summary>
	private static FsmState State(string name, FsmStateAction action, params string[] transitions)
	{
		FsmState state = new FsmState(name);
		state.Actions = action == null ? new FsmStateAction[0] : new FsmStateAction[] { action };
		List<FsmTransition> list = new List<FsmTransition>();
		for (int i = 0; i < transitions.Length; i += 2)
		{
			list.Add(new FsmTransition(transitions[i], transitions[i + 1]));
		}
		state.Transitions = list.ToArray();
		return state;
	}

	/// <summary>
	/// The given states replace whatever the new PlayMakerFSM holds. The tests list the state they
	/// expect to begin in first.
	/// </summary>
	private static Fsm Fsm(GameObject go, params FsmState[] states)
	{
		Fsm fsm = go.AddComponent<PlayMakerFSM>().Fsm;
		fsm.States = states;
		return fsm;
	}

	// A prefab held in the scene: its components wake once their fields are set.
	private static T Inactive<T>(string name, out GameObject go) where T : Component
	{
		go = new GameObject(name);
		go.SetActive(false);
		return go.AddComponent<T>();
	}

	/// <summary>
	/// The owl is returned active with its collider; callers that want a template deactivate it
	/// themselves. DefeatedHideDelay is set to zero to keep that delay out of the timed runs.
	/// </summary>
	private static Guard Owl()
	{
		GameObject owl = new GameObject("Owl");
		owl.AddComponent<SphereCollider>();
		Guard guard = owl.AddComponent<Guard>();
		guard.DefeatedHideDelay = 0f;
		return guard;
	}

	[Fact]
	public void KutonStagesLoseLivesToBallHitsUntilTheLastStageFinishes()
	{
		Collider ball = Momo(new Vector3(0f, 0f, 100f));
		GameObject boss = new GameObject("Kuton");
		Kuton kuton = boss.AddComponent<Kuton>();
		// All four Kuton timings are 0.1 s, so they do not hold up hitUntil's 0.06 s steps for
		// long.
		kuton.HitTime = kuton.VulnerableTime = kuton.RiseTime = kuton.KillTime = 0.1f;
		GameObject body = new GameObject("Body");
		body.transform.parent = boss.transform;
		body.AddComponent<SphereCollider>().gameObject.AddComponent<KutonCollision>();
		KutonStageOne one = new KutonStageOne();
		KutonStageTwo two = new KutonStageTwo();
		KutonStageThree three = new KutonStageThree();
		// Cooldown and ground times of 1000 s never run out in this test's few simulated seconds.
		// Air and dive times of 0.2 s keep the flights in stages two and three short.
		one.ThrowCooldownTime = three.ThrowCooldownTime = two.GroundTime = three.GroundTime = 1000f;
		two.AirTime = three.AirTime = two.AerialDiveDuration = three.AerialDiveDuration = 0.2f;
		two.AerialTargetSpeed = three.AerialTargetSpeed = 0f;
		// Each stage action ends its state with FINISHED, chaining One, Two, Three and then
		// Defeated, which has no action.
		Fsm fsm = Fsm(boss, State("One", one, "FINISHED", "Two"), State("Two", two, "FINISHED", "Three"),
			State("Three", three, "FINISHED", "Defeated"), State("Defeated", null));
		Run(0.1f);
		hitUntil(kuton, body, ball, 6);
		Assert.Equal("Two", fsm.ActiveStateName);
		Assert.True(kuton.InAir());
		// Once lives are down to 6, the boss is in stage Two and airborne. A hit sent while it is
		// in the air is expected to leave LivesLeft at 6.
		body.SendMessage("OnTriggerEnter", ball);
		Run(0.1f);
		Assert.Equal(6, kuton.LivesLeft);

		// Three more lives move it to stage Three, and three after that, down to zero, move it to
		// Defeated.
		hitUntil(kuton, body, ball, 3);
		Assert.Equal("Three", fsm.ActiveStateName);
		hitUntil(kuton, body, ball, 0);
		Assert.Equal("Defeated", fsm.ActiveStateName);
	}

	/// <summary>
	/// Sends a hit, then waits 0.06 s, until LivesLeft is down to lives. It tries at most 400
	/// times, which is 24 s of game time, and a hit that does not count just costs a round. The
	/// final assertion fails if the cap ran out first or the count went below lives.
	/// </summary>
	private static void hitUntil(Kuton kuton, GameObject body, Collider ball, int lives)
	{
		for (int i = 0; i < 400 && kuton.LivesLeft > lives; i++)
		{
			body.SendMessage("OnTriggerEnter", ball);
			Run(0.06f);
		}
		Assert.Equal(lives, kuton.LivesLeft);
	}

	[Fact]
	public void ArenaWavesCompleteWhenTheirGuardsFallAndTheLastEndsTheLevel()
	{
		Collider ball = Momo(Vector3.zero);
		Guard owl = Owl();
		// The owl only serves as the waves' guard prefab, so it is taken out of the scene.
		owl.gameObject.SetActive(false);
		ArenaWaveGenerator generator = new GameObject("Arena").AddComponent<ArenaWaveGenerator>();
		generator.StartDelay = generator.TimeBetweenWaves = 0.2f;
		generator.Waves = new ArenaWave[2];
		for (int i = 0; i < 2; i++)
		{
			generator.Waves[i] = new GameObject("Wave" + i).AddComponent<ArenaWave>();
			generator.Waves[i].Wave = new Wave();
			generator.Waves[i].Wave.Guards = new List<GuardSpawn>();
			// Wave i gets i + 1 guards with delays of j * 0.5 s. The first wave has one guard at 0
			// s; the second has one at 0 s and one at 0.5 s.
			for (int j = 0; j <= i; j++)
			{
				GuardSpawn spawn = new GuardSpawn();
				spawn.GuardPrefab = owl.gameObject;
				spawn.Delay = j * 0.5f;
				generator.Waves[i].Wave.Guards.Add(spawn);
			}
		}
		int completed = 0;
		generator.Completed += delegate { completed++; };
		// Both states run an ArenaWaveTrigger. Wave moves to Reward on Completed, and Reward moves
		// to End on Endlevel.
		Fsm fsm = Fsm(generator.gameObject, State("Wave", new ArenaWaveTrigger(), "Completed", "Reward"),
			State("Reward", new ArenaWaveTrigger(), "Endlevel", "End"), State("End", null));
		// 0.3 s is past the 0.2 s StartDelay, so the first wave and its one guard are out.
		Run(0.3f);
		Guard guard = (Guard)generator.CurrentWave.Triggers[0];
		// A plain hit is expected to leave the guard standing. Only after BeginConfusion does the
		// next hit defeat it, which completes the one-guard wave.
		guard.SendMessage("OnCollisionEnter", new Collision(ball));
		Assert.False(guard.Defeated);
		guard.BeginConfusion();
		guard.SendMessage("OnCollisionEnter", new Collision(ball));
		Assert.True(guard.Defeated);
		Assert.Equal(1, completed);
		Assert.Equal("Reward", fsm.ActiveStateName);

		// 0.3 s exceeds the 0.2 s TimeBetweenWaves, so wave index 1 has started. Its second guard,
		// with a 0.5 s delay, is still inactive.
		Run(0.3f);
		Assert.Equal(1, generator.WaveNumber);
		GameTrigger[] guards = generator.CurrentWave.Triggers;
		Assert.False(guards[1].gameObject.activeSelf);
		// After 0.5 s more, both guards are out. GetHit defeats each without a confusion step,
		// completing the last wave and the game.
		Run(0.5f);
		foreach (GameTrigger late in guards)
		{
			((Guard)late).GetHit();
		}
		Assert.Equal(2, completed);
		Assert.True(generator.completedGame);
		Assert.Equal("End", fsm.ActiveStateName);
	}

	[Fact]
	public void AGuachinkoPocketScoresOnceAndEndsTheRound()
	{
		Object.Instantiate(Resources.Load("Managers/GameManagers"));
		PointsManager points = new GameObject("Level").AddComponent<PointsManager>();
		points.PointsPlingPrefab = new GameObject("PointsPling");
		points.PointsPlingPrefab.AddComponent<TextMesh>();
		points.PointsPlingPrefab.AddComponent<PointsPling>();
		new GameObject("Camera").AddComponent<Camera>().tag = "MainCamera";
		Collider ball = Momo(new Vector3(5f, 0f, 5f));
		ball.gameObject.AddComponent<Rigidbody>();
		GuachinkoManager rounds = new GameObject("Guachinko").AddComponent<GuachinkoManager>();
		rounds.NumberOfRounds = 3;
		rounds.ResetDelay = 0.5f;
		rounds.ResetPosition = new GameObject("Lane").transform;
		ScoreToggle[] pockets = new ScoreToggle[2];
		for (int i = 0; i < 2; i++)
		{
			GameObject pocket = new GameObject("Pocket" + i);
			pocket.AddComponent<SphereCollider>().isTrigger = true;
			new GameObject("Label").AddComponent<TextMesh>().transform.parent = pocket.transform;
			pockets[i] = pocket.AddComponent<ScoreToggle>();
			// This gives 500 - 400 * i points: 500 for pocket 0 and 100 for pocket 1.
			pockets[i].scoreToGive = 500 - 400 * i;
		}
		Run(0.1f);
		// Both pockets are entered in the same frame. The first scores 500 and ends the round; the
		// second is expected to add nothing while the round is over.
		pockets[0].SendMessage("OnTriggerEnter", ball);
		pockets[1].SendMessage("OnTriggerEnter", ball);
		Assert.Equal(500, points.InGamePoints);
		Assert.True(rounds.RoundEnded);
		// 0.6 s is past the 0.5 s ResetDelay. Round 1 begins and the ball is moved to the Lane
		// object, which stands at the origin.
		Run(0.6f);
		Assert.Equal(1, rounds.GetRoundNR());
		Assert.False(rounds.RoundEnded);
		// Assert.Equal compares Vector3 values through Equals, so this must match exactly, not
		// within the tolerance of ==.
		Assert.Equal(Vector3.zero, ball.transform.position);
		// In the new round, pocket 1 scores again: 500 + 100 = 600.
		pockets[1].SendMessage("OnTriggerEnter", ball);
		Assert.Equal(600, points.InGamePoints);
	}

	[Fact]
	public void ABellHitSendsFryAtAGuardUntilItIsDefeated()
	{
		Object.Instantiate(Resources.Load("Managers/GameManagers"));
		Collider ball = Momo(Vector3.zero);
		GameObject rage;
		FryRageParticles particles = Inactive<FryRageParticles>("Rage", out rage);
		// One emitter fills all three particle slots.
		particles.sparks = particles.ball = particles.shockwave = rage.AddComponent<ParticleEmitter>();
		GameObject rig = new GameObject("FryRig");
		rig.AddComponent<Animation>();
		GameObject fryObject;
		Fry fry = Inactive<Fry>("Fry", out fryObject);
		fryObject.transform.parent = rig.transform;
		new GameObject("Hip").transform.parent = fryObject.transform;
		fry.ParticlePrefab = rage;
		fry.ObjectToFollow = ball.gameObject;
		AudioClip clip = Resources.Load<AudioClip>("Audio/bonus");
		fry.OwlFight = new AudioClip[] { clip, clip };
		fryObject.SetActive(true);
		Guard owl = Owl();
		// The owl stands 30 units along x. A Fry position past x = 5 therefore shows Fry has left
		// the ball at the origin and headed toward the owl.
		owl.transform.position = new Vector3(30f, 0f, 0f);
		GameObject bellObject = new GameObject("Bell");
		bellObject.AddComponent<SphereCollider>();
		Bell bell = bellObject.AddComponent<Bell>();
		bell.Enemies = new List<Guard> { owl };
		Run(0.1f);

		// Timeline after the bell hit: Fry is Enraged by 0.5 s, attacking the guard by 1.1 s with
		// the owl vulnerable, and past x = 5 by 1.6 s.
		bell.SendMessage("OnCollisionEnter", new Collision(ball));
		Run(0.5f);
		Assert.Equal(FryState.Enraged, fry.State);
		Run(0.6f);
		Assert.Equal(FryState.AttackingGuard, fry.State);
		Assert.True(owl.IsVulnerable);
		Run(0.5f);
		Assert.True(fry.transform.position.x > 5f);

		// With the owl vulnerable, one ball hit defeats it and Fry goes back to Following.
		owl.SendMessage("OnCollisionEnter", new Collision(ball));
		Run(0.1f);
		Assert.True(owl.Defeated);
		Assert.Equal(FryState.Following, fry.State);
	}

	[Fact]
	public void ADialogueShowsItsLineInThePanelForItsTimeAndFinishes()
	{
		Object.Instantiate(Resources.Load("Managers/GameManagers"));
		GameObject panel = new GameObject("DialogPanel");
		DialogPanelController dialog = panel.AddComponent<DialogPanelController>();
		dialog.textSpeed = 0.01f;
		GameObject portrait = new GameObject("Portrait");
		GameObject speech = new GameObject("Speech");
		portrait.transform.parent = speech.transform.parent = panel.transform;
		dialog.characterPortrait = portrait.AddComponent<UITexture>();
		dialog.portraitBackground = portrait.AddComponent<UISprite>();
		dialog.characterName = portrait.AddComponent<UILabel>();
		dialog.dialogBackground = speech.AddComponent<UISprite>();
		dialog.dialogText = new GameObject("Text").AddComponent<UILabel>();
		dialog.dialogText.transform.parent = speech.transform;
		GameObject visual = new GameObject("Momo_Visual");
		Character momo = new GameObject("MomoWithAnims").AddComponent<Character>();
		momo.transform.parent = visual.transform;
		momo.Name = "Momo";
		Character cyvitra = new GameObject("CyvitraWithAnims").AddComponent<Character>();
		cyvitra.transform.parent = visual.transform;
		cyvitra.Name = "Cyvitra";
		// Both Characters sit under Momo_Visual. This first Dialogue sets no Character, yet the
		// panel is expected to name Momo.
		Dialogue line = new Dialogue();
		line.Lines = new string[] { "Where is Fry?" };
		line.TextDuration = new float[] { 1f };
		line.TextDelay = 0.2f;
		Dialogue reply = new Dialogue();
		reply.Character = cyvitra;
		reply.Lines = new string[] { "Gone." };
		reply.TextDuration = new float[] { 1f };
		Fsm fsm = Fsm(panel, State("Talk", line, "FINISHED", "Reply"), State("Reply", reply, "FINISHED", "Done"), State("Done", null));
		// At 0.1 s the first line's 0.2 s TextDelay has not passed, so the panel is still
		// inactive.
		Run(0.1f);
		Assert.False(dialog.isDialogActive);

		// By 0.6 s the first line is showing, and the FSM stays in Talk.
		Run(0.5f);
		Assert.True(dialog.isDialogActive);
		Assert.Equal("Momo", dialog.characterName.text);
		Assert.Equal("Where is Fry?", dialog.dialogText.text);
		Assert.Equal("Talk", fsm.ActiveStateName);

		// At 1.3 s the first line's 1 s duration is over. The state moves to Reply, which names
		// Cyvitra from its Character.
		Run(0.7f);
		Assert.Equal("Reply", fsm.ActiveStateName);
		Assert.Equal("Cyvitra", dialog.characterName.text);
		Assert.Equal("Gone.", dialog.dialogText.text);

		// A further second ends the reply, moves the FSM to Done and hides the panel.
		Run(1f);
		Assert.Equal("Done", fsm.ActiveStateName);
		Assert.False(dialog.isDialogActive);
		Assert.True(dialog.Hidden);
	}

	[Fact]
	public void PandaStickHitsCostLivesAndDropStarsWhileTheStickIsLeftInPlace()
	{
		Collider ball = Momo(Vector3.zero);
		GameObject star;
		// The star template stays inactive, so only the copies dropped later are expected to be
		// found.
		Inactive<LootStar>("LootStar", out star);
		star.AddComponent<SphereCollider>().isTrigger = true;
		GameObject pandaObject = new GameObject("Panda");
		pandaObject.AddComponent<Renderer>();
		Panda panda = pandaObject.AddComponent<Panda>();
		// With three lives, the two stick hits below leave one.
		panda.initLifeCount = 3;
		panda.BlinkInCurve = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(1f, 0f));
		GameObject pole = new GameObject("LeftStick");
		Animation poleAnimation = pole.AddComponent<Animation>();
		poleAnimation.clip = new AnimationClip();
		// The pole's clip lasts 0.5 s, and the stick is expected to stay left only that long.
		poleAnimation.clip.length = 0.5f;
		panda.DissapearObjects = new GameObject[] { pole };
		GameObject stickObject;
		PandaStick stick = Inactive<PandaStick>("PandaStick", out stickObject);
		stick.LootPrefab = star;
		stickObject.SetActive(true);
		int collected = 0;
		stick.LootStarCollected += delegate { collected++; };
		Run(0.1f);

		panda.Blink(0.1f, 0.3f, 0);
		// Right after Blink the stick is not yet left. By 0.6 s it is left with the pole shown,
		// and 0.5 s later both are gone.
		Assert.False(panda.StickLeft);
		Run(0.6f);
		Assert.True(panda.StickLeft);
		Assert.True(pole.activeSelf);
		Run(0.5f);
		Assert.False(panda.StickLeft);
		Assert.False(pole.activeSelf);

		panda.StickHit();
		panda.StickHit();
		Assert.Equal(1, panda.LivesLeft);
		// Four seconds let the loot from both hits come down. Each star is expected at the stick's
		// LocalHeight and to count once when the ball touches it.
		Run(4f);
		LootStar[] dropped = Object.FindObjectsOfType<LootStar>();
		Assert.Equal(2, dropped.Length);
		foreach (LootStar loot in dropped)
		{
			Assert.Equal(stick.LocalHeight, loot.transform.position.y);
			loot.SendMessage("OnTriggerEnter", ball);
		}
		Assert.Equal(2, collected);
	}

	[Fact]
	public void TheObstacleSpawnerSendsObstaclesAheadOfMomoThatGoOnceBehind()
	{
		GameObject momo = Momo(Vector3.zero).gameObject;
		GameObject rock = new GameObject("Rock");
		rock.AddComponent<SphereCollider>();
		rock.AddComponent<Obstacle>();
		GameObject go;
		ObstacleSpawner spawner = Inactive<ObstacleSpawner>("Spawner", out go);
		spawner.ObstaclePrefabs = new GameObject[] { rock };
		spawner.LootPrefabs = spawner.BatchPrefabs = new GameObject[0];
		go.SetActive(true);
		Obstacle spawned = null;
		// Steps 0.02 s at a time, up to 3000 steps or 60 s of game time. The first non-static
		// Obstacle found is taken as the spawned one.
		for (int i = 0; i < 3000 && spawned == null; i++)
		{
			Engine.Step(0.02f);
			foreach (Obstacle obstacle in Object.FindObjectsOfType<Obstacle>())
			{
				if (!obstacle.Static)
				{
					spawned = obstacle;
				}
			}
		}
		Assert.NotNull(spawned);
		// The spawned obstacle is expected within one unit of SpawnDepth in z and of the
		// ±SpawnWidth band in x. Its speed should lie between 5 and 15 times Difficulty.
		Assert.InRange(spawned.transform.position.z, spawner.SpawnDepth - 1f, spawner.SpawnDepth + 1f);
		Assert.InRange(spawned.transform.position.x, -spawner.SpawnWidth - 1f, spawner.SpawnWidth + 1f);
		Assert.InRange(spawned.Speed, 5f, 15f * spawner.Difficulty);

		// Moving Momo 500 units ahead leaves the obstacle behind it, and 0.04 s later it is
		// expected to be gone.
		momo.transform.position = new Vector3(0f, 0f, 500f);
		Run(0.04f);
		// This uses == rather than Assert.Null because a destroyed UnityEngine.Object equals null
		// only through its overloaded operator, while the reference itself remains.
		Assert.True(spawned == null);
	}

	[Fact]
	public void CutSceneMultiTriggerFiresItsFsmOnceEveryTriggerHasFired()
	{
		Collider ball = Momo(Vector3.zero);
		GameObject scene = new GameObject("CutScene");
		// The scene is built inactive so that CutSceneMultiTrigger wakes with its Triggers already
		// set when it is activated.
		scene.SetActive(false);
		Fsm fsm = Fsm(scene, State("Wait", null, "Triggered", "Play"), State("Play", null));
		CutSceneMultiTrigger multi = scene.AddComponent<CutSceneMultiTrigger>();
		multi.Triggers = new GameTrigger[2];
		for (int i = 0; i < 2; i++)
		{
			GameObject gate = new GameObject("Gate" + i);
			gate.AddComponent<SphereCollider>().isTrigger = true;
			multi.Triggers[i] = gate.AddComponent<PassTroughTrigger>();
		}
		scene.SetActive(true);
		Run(0.04f);

		// A second entry through the same gate does not count twice. The FSM moves on Triggered
		// only once both gates have fired.
		multi.Triggers[0].SendMessage("OnTriggerEnter", ball);
		multi.Triggers[0].SendMessage("OnTriggerEnter", ball);
		Assert.Equal("Wait", fsm.ActiveStateName);
		multi.Triggers[1].SendMessage("OnTriggerEnter", ball);
		Assert.Equal("Play", fsm.ActiveStateName);
	}
}
