/*
 * Sets up single enemies and arena pieces around a ball built the way the level's ball prefab
 * holds it. It then checks hits, lives, loot, challenges and movement after timed runs. Ball,
 * Child, Owl and Arena build the shared pieces: a ball under an active BallController, a
 * positioned child component, a collider owl under a parent, and a one-wave arena generator. Lives
 * are read from InventoryManager, and challenge results come through helpers of the shared test
 * base.
 */
using System.Collections.Generic;
using HutongGames.PlayMaker;
using UnityEngine;
using Xunit;

public class EnemyTests : GameTest
{
	// Momo's ball under its BallController, as the level's ball prefab holds it.
	private static Collider Ball(Vector3 position)
	{
		GameObject root = new GameObject("Ball");
		// The root stays inactive while the Momo child is built, so BallController wakes with
		// PinballRigidBody already set.
		root.SetActive(false);
		GameObject momo = new GameObject("Momo");
		momo.tag = "Momo";
		momo.layer = 8;
		momo.transform.parent = root.transform;
		momo.transform.position = position;
		root.AddComponent<BallController>().PinballRigidBody = momo.AddComponent<Rigidbody>();
		root.SetActive(true);
		return momo.AddComponent<SphereCollider>();
	}

	private static T Inactive<T>(string name, out GameObject go) where T : Component
	{
		go = new GameObject(name);
		go.SetActive(false);
		return go.AddComponent<T>();
	}

	/// <summary>
	/// The position is set after parenting, so it is a world position; it defaults to the origin.
	/// </summary>
	private static T Child<T>(GameObject parent, string name, Vector3 position = default(Vector3)) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		go.transform.position = position;
		return go.AddComponent<T>();
	}

	/// <summary>
	/// The owl is a child of parent with its own sphere collider, so a wave can list it among its
	/// triggers.
	/// </summary>
	private static Guard Owl(GameObject parent, Vector3 position)
	{
		Guard owl = Child<SphereCollider>(parent, "Owl", position).gameObject.AddComponent<Guard>();
		owl.DefeatedHideDelay = 0f;
		return owl;
	}

	private static ArenaWaveGenerator Arena(ArenaWave wave)
	{
		ArenaWaveGenerator generator = new GameObject("Arena").AddComponent<ArenaWaveGenerator>();
		// The single wave starts after 0.1 s.
		generator.StartDelay = 0.1f;
		generator.Waves = new ArenaWave[] { wave };
		return generator;
	}

	[Fact]
	public void ATurretOwlThrowsAStarAtMomoAndAHitCostsALife()
	{
		new GameObject("Level").AddComponent<InventoryManager>();
		Collider ball = Ball(new Vector3(0f, 0f, 40f));
		GameObject starPrefab = new GameObject("NinjaStar");
		starPrefab.AddComponent<SphereCollider>().isTrigger = true;
		starPrefab.AddComponent<NinjaStar>();
		GameObject owlObject = new GameObject("TurretOwl");
		owlObject.AddComponent<Animation>();
		owlObject.AddComponent<SphereCollider>();
		TurretGuard owl = owlObject.AddComponent<TurretGuard>();
		owl.NinjaStarPrefab = starPrefab;
		// With the random timer off, a star leaves every 0.5 s: none has been thrown by 0.4 s, and
		// one exists by 0.7 s.
		owl.UseRandomTimer = false;
		owl.TimeBetweenNinjaStars = 0.5f;
		owl.NinjaStarSpeed = 50f;
		Run(0.4f);
		Assert.Null(GameObject.Find("NinjaStar(Clone)"));

		Run(0.3f);
		NinjaStar star = GameObject.Find("NinjaStar(Clone)").GetComponent<NinjaStar>();
		// At 50 units a second, the star has flown about 10 units in the 0.2 s since it was thrown
		// at 0.5 s. The range from 2 to 12 allows for frame steps.
		Assert.InRange(star.transform.position.z, 2f, 12f);
		star.SendMessage("OnTriggerEnter", ball);
		Assert.False(star.gameObject.activeSelf);
		// The hit removes the star and takes one life, leaving two of the three seen at the start
		// of the bomb test.
		Assert.Equal(2, InventoryManager.Instance.LivesLeft);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void AConfusedOwlBeatenByMomoDropsStarsThatMustAllBePickedUp(bool pickAll)
	{
		Object.Instantiate(Resources.Load("Managers/GameManagers"));
		ChallengeManager challenges = ChallengeManager.Instance;
		OwlStarsChallenge challenge = ActiveChallenge<OwlStarsChallenge>(LevelName.Ironman);
		Collider ball = Ball(Vector3.zero);
		GameObject star;
		Inactive<LootStar>("LootStar", out star).gameObject.AddComponent<SphereCollider>().isTrigger = true;
		Guard owl = Owl(new GameObject("Tower"), new Vector3(10f, 0f, 0f));
		owl.LootPrefab = star;
		// MaxLoot 2 yields exactly two stars from the defeat.
		owl.MaxLoot = 2;
		owl.UpForce = 10f;
		challenges.OnLevelStart(challenges.GetLevel(LevelName.Ironman));
		Run(0.1f);

		owl.BeginConfusion();
		owl.SendMessage("OnCollisionEnter", new Collision(ball));
		Assert.True(owl.Defeated);
		Run(1f);
		LootStar[] dropped = Object.FindObjectsOfType<LootStar>();
		Assert.Equal(2, dropped.Length);
		// With pickAll both stars are picked up; otherwise only the first is. The challenge is
		// expected to be done only when all stars were picked.
		for (int i = 0; i < (pickAll ? 2 : 1); i++)
		{
			dropped[i].SendMessage("OnTriggerEnter", ball);
		}
		// The level is completed 3.5 s after the pickups, and the challenge result is read then.
		Run(3.5f);
		challenges.OnLevelCompleted();
		Assert.Equal(pickAll, challenge.Completed);
	}

	[Fact]
	public void AKillingSpreeWonOnTheLastOwlStaysWonWhenTheTimeBetweenKillsRunsOut()
	{
		Object.Instantiate(Resources.Load("Managers/GameManagers"));
		KillingSpreeChallenge challenge = ActiveChallenge<KillingSpreeChallenge>(LevelName.Magneto);
		PointsManager points = new GameObject("Level").AddComponent<PointsManager>();
		Collider ball = Ball(Vector3.zero);
		Guard owl = Owl(new GameObject("Tower"), new Vector3(10f, 0f, 0f));
		Run(0.1f);
		points.StartPointsCounter();
		ChallengeManager.Instance.OnLevelStart(ChallengeManager.Instance.GetLevel(LevelName.Magneto));
		Run(0.1f);
		owl.BeginConfusion();
		owl.SendMessage("OnCollisionEnter", new Collision(ball));
		// With one owl in the level, its defeat is the last kill. Twenty seconds let any time
		// between kills run out, and the challenge is still expected to count as won.
		Run(20f);
		Assert.True(LevelCompleted(challenge));
	}

	[Fact]
	public void AStalkerGuardChargesDownLandsJoinsTheBellAndThenHuntsMomo()
	{
		Ball(Vector3.zero);
		GameObject go = new GameObject("Stalker");
		go.transform.position = new Vector3(30f, 0f, 0f);
		Guard guard = go.AddComponent<Guard>();
		GuardStalkerSpawn spawn = go.AddComponent<GuardStalkerSpawn>();
		// HomingGuard starts disabled, so nothing hunts the ball before the landing.
		go.AddComponent<HomingGuard>().enabled = false;
		Bell bell = new GameObject("Bell").AddComponent<Bell>();
		bell.Enemies = new List<Guard>();
		LandGuardStalkerSpawn land = new LandGuardStalkerSpawn();
		land.guardStalkerSpawn = spawn;
		land.ActivateAfterLanding = true;
		land.AddToBellTrigger = bell;
		FsmState charge = new FsmState("Charge");
		charge.Actions = new FsmStateAction[] { land };
		charge.Transitions = new FsmTransition[] { new FsmTransition("FINISHED", "Hunt") };
		FsmState hunt = new FsmState("Hunt");
		hunt.Actions = new FsmStateAction[0];
		hunt.Transitions = new FsmTransition[0];
		Fsm fsm = go.AddComponent<PlayMakerFSM>().Fsm;
		fsm.States = new FsmState[] { charge, hunt };
		Run(0.3f);
		// Soon after spawning, the guard is high up, between 30 and 59 in y, and still in Charge.
		Assert.InRange(go.transform.position.y, 30f, 59f);
		Assert.False(guard.Landed);
		Assert.Equal("Charge", fsm.ActiveStateName);

		// By 0.9 s it has landed at y = 0 and LandGuardStalkerSpawn has finished. The action has
		// also added the guard to the bell's empty Enemies list.
		Run(0.6f);
		Assert.Equal(0f, go.transform.position.y);
		Assert.True(spawn.Landed());
		Assert.Equal("Hunt", fsm.ActiveStateName);
		Assert.Equal(new List<Guard> { guard }, bell.Enemies);
		Run(2f);
		// Two seconds of hunting bring the guard from x = 30 to five units from the ball, where it
		// stops.
		Assert.Equal(new Vector3(5f, 0f, 0f), go.transform.position);
	}

	[Fact]
	public void AnArenaBombHurtsMomoAndDefeatsTheOwlsInItsRange()
	{
		Object.Instantiate(Resources.Load("Managers/GameManagers"));
		new GameObject("Level").AddComponent<InventoryManager>();
		// The ball sits 10 units along +x and the near owl 10 units along -x. The far owl is 100
		// units away, and the bomb is at the origin.
		Ball(new Vector3(10f, 0f, 0f));
		ArenaWave wave = new GameObject("Wave").AddComponent<ArenaWave>();
		Guard near = Owl(wave.gameObject, new Vector3(-10f, 0f, 0f));
		Guard far = Owl(wave.gameObject, new Vector3(100f, 0f, 0f));
		wave.Triggers = new GameTrigger[] { near, far };
		Arena(wave);
		GameObject go;
		Bomb bomb = Inactive<Bomb>("Bomb", out go);
		go.AddComponent<Rigidbody>();
		bomb.Explosion = new GameObject("Explosion");
		bomb.bombParts = new GameObject[] { Child<Transform>(go, "Shell").gameObject };
		bomb.BombColorAnim = go.AddComponent<Animation>();
		bomb.BombColorAnim.clip = new AnimationClip();
		bomb.BombExplosionSound = Resources.Load<AudioClip>("Audio/bonus");
		bomb.delay = 1;
		go.SetActive(true);
		// Nothing has exploded by 6.9 s. By 7.2 s the explosion shows, the near owl is defeated
		// and the far one is not.
		Run(6.9f);
		Assert.False(bomb.Explosion.activeSelf);
		Assert.False(near.Defeated);
		Assert.Equal(3, InventoryManager.Instance.LivesLeft);

		Run(0.3f);
		Assert.True(bomb.Explosion.activeSelf);
		Assert.True(near.Defeated);
		Assert.False(far.Defeated);
		// The ball's life is lost only 0.5 s later, taking three lives down to two.
		Run(0.5f);
		Assert.Equal(2, InventoryManager.Instance.LivesLeft);
	}

	[Fact]
	public void APrecisionStrikeWaveIsWonOnlyWhenEveryTargetIsHit()
	{
		Collider ball = Ball(Vector3.zero);
		PrecisionStrikeArenaWave wave = new GameObject("Wave").AddComponent<PrecisionStrikeArenaWave>();
		PrecisionStrikeTrigger[] boards = new PrecisionStrikeTrigger[2];
		Collider[] targets = new Collider[2];
		for (int i = 0; i < 2; i++)
		{
			// Each board has its own collider plus a child Target collider.
			boards[i] = Child<PrecisionStrikeTrigger>(wave.gameObject, "Board" + i);
			boards[i].gameObject.AddComponent<SphereCollider>();
			targets[i] = Child<SphereCollider>(boards[i].gameObject, "Target");
		}
		wave.Triggers = boards;
		int completed = 0;
		Arena(wave).Completed += delegate { completed++; };
		Run(0.2f);

		// A contact on the board's own collider leaves it unhit. A contact on its Target marks the
		// board hit and hides the target.
		strike(boards[0], boards[0].collider, ball);
		Assert.False(boards[0].hit);
		strike(boards[0], targets[0], ball);
		Assert.True(boards[0].hit);
		Assert.False(targets[0].gameObject.activeSelf);
		// A second strike on the same target does not complete the wave. The second board's hit
		// does, and with a single wave the game is done too.
		strike(boards[0], targets[0], ball);
		Assert.Equal(0, completed);
		strike(boards[1], targets[1], ball);
		Assert.Equal(1, completed);
		Assert.True(ArenaWaveGenerator.Instance.completedGame);
	}

	/// <summary>
	/// Builds a Collision from the ball with one contact whose collider is struck, so the board can
	/// tell which of its colliders was hit.
	/// </summary>
	private static void strike(PrecisionStrikeTrigger board, Collider struck, Collider ball)
	{
		Collision collision = new Collision(ball);
		collision.contacts = new ContactPoint[] { new ContactPoint(Vector3.zero, Vector3.up, struck, ball) };
		board.SendMessage("OnCollisionEnter", collision);
	}

	[Fact]
	public void TheRouletteSpinsDownAndOnlyThenSendsTheBallInItsPocketBackToTheLane()
	{
		GameObject wheel = new GameObject("Roulette");
		Roulette roulette = wheel.AddComponent<Roulette>();
		roulette.spinDuration = 1f;
		roulette.resetPosition = new GameObject("Lane").transform;
		roulette.resetPosition.position = new Vector3(0f, 0f, -20f);
		// The pocket and the ball share position (3, 0, 0).
		roulette.childCollider = Child<SphereCollider>(wheel, "Pocket", new Vector3(3f, 0f, 0f));
		Collider ball = Ball(new Vector3(3f, 0f, 0f));
		Run(0.1f);

		roulette.StartSpin();
		// After 0.3 s of the 1 s spin the wheel has turned. After the ball hits the pocket, the
		// wheel keeps turning for 0.3 s while the ball waits in place.
		Run(0.3f);
		float angle = wheel.transform.localEulerAngles.y;
		Assert.NotEqual(0f, angle);
		roulette.childCollider.SendMessage("OnCollisionEnter", new Collision(ball));
		Run(0.3f);
		Assert.NotEqual(angle, wheel.transform.localEulerAngles.y);
		Assert.Equal(new Vector3(3f, 0f, 0f), ball.transform.position);

		// At 1.3 s the spin is over: the ball is back at the lane, and the angle no longer
		// changes.
		Run(0.7f);
		angle = wheel.transform.localEulerAngles.y;
		Assert.Equal(roulette.resetPosition.position, ball.transform.position);
		Run(0.3f);
		Assert.Equal(angle, wheel.transform.localEulerAngles.y);
	}

	[Fact]
	public void ACrashObjectStopsTheFlightAndCompletesTheLevel()
	{
		Object.Instantiate(Resources.Load("Managers/GameManagers"));
		Object.Instantiate(Resources.Load("Managers/AchievementManager"));
		new GameObject("PellaLix").AddComponent<PellaLix>();
		GameObject level = new GameObject("Level");
		// Superman is made the current level, so the completion checked at the end applies to it.
		GameManager.Instance.CurrentLevel = GameManager.Instance.GetLevel(LevelName.Superman);
		level.AddComponent<InventoryManager>();
		PointsManager points = level.AddComponent<PointsManager>();
		points.PointsPlingPrefab = Child<TextMesh>(level, "PointsPling").gameObject;
		level.AddComponent<CameraFadeController>();
		GameObject gui = new GameObject("GUI");
		Child<Camera>(gui, "Camera");
		HUDController hud = Child<HUDController>(gui, "HUD");
		hud.gameObject.AddComponent<UIPanel>();
		hud.PointsText = hud.TimeText = hud.gameObject.AddComponent<UILabel>();
		hud.ChallengeText = Child<UILabel>(hud.gameObject, "Challenge");
		hud.ChallengeObject = hud.ChallengeText.gameObject;
		Child<PausePanelController>(gui, "Pause");
		DialogPanelController dialog = Child<DialogPanelController>(gui, "Dialog");
		dialog.characterPortrait = Child<UITexture>(dialog.gameObject, "Portrait");
		dialog.dialogText = Child<UILabel>(dialog.gameObject, "Text");
		dialog.portraitBackground = dialog.dialogBackground = Child<UISprite>(dialog.gameObject, "BG");
		Child<CutscenePanelController>(gui, "Cutscene");
		gui.AddComponent<IngameGUIControllerNgui>();
		Collider ball = Ball(Vector3.zero);
		GameObject rock = new GameObject("Rock");
		rock.AddComponent<SphereCollider>();
		rock.AddComponent<CrashObject>();
		// The ball flies forward at 30 units a second when it meets the rock.
		ball.rigidbody.velocity = Vector3.forward * 30f;
		Run(0.1f);
		points.StartPointsCounter();

		// The crash stops the ball at once: it becomes kinematic with zero velocity, and the
		// points timer pauses.
		rock.SendMessage("OnTriggerEnter", ball);
		Assert.True(ball.rigidbody.isKinematic);
		Assert.Equal(Vector3.zero, ball.rigidbody.velocity);
		Assert.True(points.IsTimerPaused);
		// After a second the victory panel shows, and completing Superman is expected to have
		// unlocked Silversurfer.
		Run(1f);
		Assert.False(VictoryPanelController.Instance.Hidden);
		Assert.False(GameManager.Instance.GetLevel(LevelName.Silversurfer).Locked);
	}
}
