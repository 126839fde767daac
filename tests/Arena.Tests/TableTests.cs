/*
 * Tests flipper, plunger and cannon-drain play on a table built by hand. Level instantiates the
 * manager prefabs from Resources and adds a level's PointsManager, InventoryManager and
 * GameEventManager. NewBall, NewFlipper and NewPlunger add just the components each part under
 * test reads. Each test drives the scene through simulated input and SendMessage calls that take
 * the place of physics callbacks, advances time with Engine.Step or Run, and asserts the state
 * after each stage. Order matters inside the tests: the scene is advanced before the first
 * simulated contact, and points are added before a drain so its deduction shows.
 */
using UnityEngine;
using Xunit;

public class TableTests : GameTest
{
	// The boot scene's manager prefabs, as InitManagers makes them, and a level scene's managers.
	private static PointsManager Level()
	{
		Object.Instantiate(Resources.Load("Managers/GameManagers"));
		Object.Instantiate(Resources.Load("Managers/AchievementManager"));
		Object.Instantiate(Resources.Load("Managers/AnimationCurves"));
		// GameManager.Instance is read only after the manager prefabs above are instantiated, and
		// Superman is the level these tests run against.
		GameManager.Instance.CurrentLevel = GameManager.Instance.GetLevel(LevelName.Superman);
		GameObject level = new GameObject("Level");
		// The pling object becomes PointsManager's prefab for point pop-ups and carries a TextMesh
		// beside its PointsPling.
		GameObject pling = new GameObject("PointsPling");
		pling.AddComponent<TextMesh>();
		pling.AddComponent<PointsPling>();
		PointsManager points = level.AddComponent<PointsManager>();
		points.PointsPlingPrefab = pling;
		level.AddComponent<InventoryManager>();
		level.AddComponent<GameEventManager>();
		return points;
	}

	private static SphereCollider NewBall(float mass)
	{
		GameObject ball = new GameObject("Momo");
		// The ball takes the tag Momo and layer 8, the same layer TriggerTests gives its ball.
		ball.tag = "Momo";
		ball.layer = 8;
		ball.AddComponent<Rigidbody>().mass = mass;
		return ball.AddComponent<SphereCollider>();
	}

	private static Flipper NewFlipper(FlipperDirection direction)
	{
		GameObject go = new GameObject(direction + "Flipper");
		// Hinge limits run from -10 to 40 degrees, a 50-degree range for the flipper.
		JointLimits limits = new JointLimits();
		limits.min = -10f;
		limits.max = 40f;
		go.AddComponent<HingeJoint>().limits = limits;
		Flipper flipper = go.AddComponent<Flipper>();
		flipper.Direction = direction;
		flipper.rendererForIsVisibleCheck = go.AddComponent<Renderer>();
		return flipper;
	}

	private static Plunger NewPlunger()
	{
		GameObject go = new GameObject("Plunger");
		// A yaw of 90 degrees turns the plunger's forward axis to +x, which is why the launch test
		// checks x velocity against the expected value and expects z to stay 0.
		go.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
		go.AddComponent<SphereCollider>().isTrigger = true;
		return go.AddComponent<Plunger>();
	}

	[Fact]
	public void HeldInputRaisesItsFlipperAndReleaseLowersIt()
	{
		PointsManager points = Level();
		HUDController hud = new GameObject("HUD").AddComponent<HUDController>();
		hud.PointsText = new GameObject("Points").AddComponent<UILabel>();
		hud.TimeText = new GameObject("Time").AddComponent<UILabel>();
		new GameObject("MomoCam").AddComponent<MomoCam>();
		NewBall(1f);
		Flipper left = NewFlipper(FlipperDirection.Left);
		Flipper right = NewFlipper(FlipperDirection.Right);
		// Run(0.3) lets the scene settle before the points counter starts, and the left flipper
		// must then rest Down.
		Run(0.3f);
		points.StartPointsCounter();
		Assert.Equal(FlipperState.Down, left.State);

		// The pad's left shoulder button, which MobileGameInput reads beside the left quarter of the screen.
		Input.SetKey(KeyCode.Joystick1Button4, true);
		// One 0.02 s step after the key goes down the flipper is already GoingUp; 0.5 s later it
		// has reached Up, while the right flipper, with no input, stays Down.
		Engine.Step(0.02f);
		Assert.Equal(FlipperState.GoingUp, left.State);
		Run(0.5f);
		Assert.Equal(FlipperState.Up, left.State);
		Assert.Equal(FlipperState.Down, right.State);

		// Releasing the key reverses the motion: GoingDown after one step, Down within 0.3 s.
		Input.SetKey(KeyCode.Joystick1Button4, false);
		Engine.Step(0.02f);
		Assert.Equal(FlipperState.GoingDown, left.State);
		Run(0.3f);
		Assert.Equal(FlipperState.Down, left.State);
	}

	[Fact]
	public void LettingGoOfTheSliderLaunchesTheBallAndTheHandleRestsBeforeTheNextBall()
	{
		Level();
		Plunger plunger = NewPlunger();
		HUDController hud = new GameObject("HUD").AddComponent<HUDController>();
		hud.PointsText = new GameObject("Points").AddComponent<UILabel>();
		hud.TimeText = new GameObject("Time").AddComponent<UILabel>();
		hud.AnchorLeft = new GameObject("AnchorLeft");
		hud.AnchorRight = new GameObject("AnchorRight");
		hud.PlungerFlash = hud.gameObject.AddComponent<Animation>();
		PlungerSlider slider = new GameObject("Slider").AddComponent<PlungerSlider>();
		hud.Slider = slider.gameObject;
		slider.fill = new GameObject("Fill").AddComponent<UITiledSprite>();
		slider.SlideBackCurve = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(1f, 0f));
		Engine.Step(0.02f);

		// A full pull on the first ball, a short one on the second.
		foreach (float drag in new float[] { -1000f, -100f })
		{
			// Each pass gets a fresh ball of mass 2 but reuses the same plunger and slider, so the
			// second pass checks that the first one reset them.
			SphereCollider ball = NewBall(2f);
			// OnTriggerEnter puts the ball under the plunger's control, and after one step the
			// slider is shown.
			plunger.SendMessage("OnTriggerEnter", ball);
			Assert.True(plunger.IsControlled);
			Engine.Step(0.02f);
			Assert.True(slider.gameObject.activeSelf);

			slider.SendMessage("OnPress", true);
			slider.SendMessage("OnDrag", new Vector2(0f, drag));
			Run(0.1f);
			float pull = slider.OutputValue;
			// A -1000 drag pins the pull at exactly 1, while a -100 drag must land between 0.1 and
			// 0.9.
			Assert.InRange(pull, drag < -500f ? 1f : 0.1f, drag < -500f ? 1f : 0.9f);
			slider.SendMessage("OnPress", false);

			Assert.False(plunger.IsControlled);
			// Launch speed is ShootForce scaled by the compression interpolated at the pull. For
			// example, a pull of 1 gives forward × ShootForce × MaxCompression, with forward along
			// +x.
			Vector3 expected = plunger.transform.forward * plunger.ShootForce * Mathf.Lerp(plunger.MinCompression, plunger.MaxCompression, pull);
			Assert.Equal(expected.x, ball.rigidbody.velocity.x, 3);
			Assert.Equal(0f, ball.rigidbody.velocity.z, 3);
			// Within 1.5 s the slider slides back to 0 and hides, ready for the next ball.
			Run(1.5f);
			Assert.Equal(0f, slider.OutputValue);
			Assert.False(slider.gameObject.activeSelf);
		}
	}

	[Fact]
	public void ADrainThroughTheCanonCostsALifeAndPointsThenShootsTheBallBack()
	{
		PointsManager points = Level();
		GameObject go = new GameObject("CanonDrain");
		GameObject model = new GameObject("Model");
		model.transform.parent = go.transform;
		new GameObject("Active").transform.parent = model.transform;
		CanonDrain drain = go.AddComponent<CanonDrain>();
		drain.ActiveOnStart = true;
		// One loaded clip serves all three sounds.
		drain.EnterSound = drain.StaySound = drain.ShootSound = Resources.Load<AudioClip>("Audio/bonus");
		SphereCollider ball = NewBall(1f);
		Engine.Step(0.02f);
		// Adding 500 points first makes the drain's cost visible: 500 becomes 400, and lives read
		// 2.
		points.AddPoints(500);

		// The physics engine reports the ball in the trigger again before the next physics step.
		drain.SendMessage("OnTriggerStay", ball);
		Engine.Step(0.01f);
		drain.SendMessage("OnTriggerStay", ball);
		Run(0.1f);
		Assert.Equal(2, InventoryManager.Instance.LivesLeft);
		Assert.Equal(400, points.InGamePoints);
		// The canon holds the ball kinematic, then after about a second releases it with velocity
		// (0, ForceUp, Force).
		Assert.True(ball.rigidbody.isKinematic);

		Run(1f);
		Assert.False(ball.rigidbody.isKinematic);
		Assert.Equal(new Vector3(0f, drain.ForceUp, drain.Force), ball.rigidbody.velocity);
	}

	[Fact]
	public void PlayBeginsWithTheFirstLaunchOnceTheLevelIsReady()
	{
		PointsManager points = Level();
		GameManager game = GameManager.Instance;
		// LevelStarted is static, so it is cleared here to keep a value from an earlier test out.
		GameManager.LevelStarted = false;
		Plunger plunger = NewPlunger();
		SphereCollider ball = NewBall(1f);
		Run(0.1f);
		// The challenge active for the current score level is captured before play so it can be
		// compared once the level starts.
		Challenge active = ChallengeManager.Instance.ActiveChallenge(game.CurrentScoreLevel);
		Assert.NotNull(active);

		// With ReadyToStartLevel false, a release neither starts the level nor frees the ball, no
		// challenge becomes current, and play time stays 0.
		game.ReadyToStartLevel = false;
		plunger.SendMessage("OnTriggerEnter", ball);
		plunger.Release();
		Run(0.5f);
		Assert.False(GameManager.LevelStarted);
		Assert.True(plunger.IsControlled);
		Assert.Null(ChallengeManager.Instance.CurrentChallenge);
		Assert.Equal(0f, points.PlayTime);

		// After SetLevelReadyToStart, the next release starts the level and makes the captured
		// challenge current; play time then tracks elapsed time, about 1 s after Run(1).
		game.SetLevelReadyToStart();
		plunger.Release();
		Run(1f);
		Assert.True(GameManager.LevelStarted);
		Assert.Same(active, ChallengeManager.Instance.CurrentChallenge);
		Assert.InRange(points.PlayTime, 0.95f, 1.05f);
	}
}
