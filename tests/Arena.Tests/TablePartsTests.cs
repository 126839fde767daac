/*
 * Tests the pinball table parts (flippers and their touch or PC input, the double-sided flipper,
 * accelerators, the cannon, spikes, breakable blocks, keys and cages) and the challenges they
 * feed. The constructor loads the manager prefabs, sets Superman as the current level, and builds
 * the points and inventory managers, a HUD with its labels, the camera objects and the ball on
 * layer 8 with a Rigidbody. Tests either set touches and run frames, or send collision and trigger
 * messages straight to a part. They then check points, HUD text or the ball's physics;
 * ActiveChallenge and LevelCompleted come from GameTest.
 */
using UnityEngine;
using Xunit;

public class TablePartsTests : GameTest
{
	/// <summary>
	/// Shared by every test: points for score checks, the HUD for challenge text, and the ball that
	/// every hit uses.
	/// </summary>
	private readonly PointsManager points;
	private readonly HUDController hud;
	private readonly SphereCollider ball;

	// The boot scene's manager prefabs, a level's managers and HUD, and the ball.
	public TablePartsTests()
	{
		UnityEngine.Object.Instantiate(Resources.Load("Managers/GameManagers"));
		UnityEngine.Object.Instantiate(Resources.Load("Managers/AchievementManager"));
		GameManager.Instance.CurrentLevel = GameManager.Instance.GetLevel(LevelName.Superman);
		GameObject level = new GameObject("Level");
		points = level.AddComponent<PointsManager>();
		// The pling prefab carries PointsPling and a TextMesh.
		points.PointsPlingPrefab = Add<PointsPling>("PointsPling", null).gameObject;
		points.PointsPlingPrefab.AddComponent<TextMesh>();
		level.AddComponent<InventoryManager>();
		hud = Add<HUDController>("HUD", null);
		hud.PointsText = Add<UILabel>("Points", hud.transform);
		hud.TimeText = Add<UILabel>("Time", hud.transform);
		hud.ChallengeText = Add<UILabel>("Challenge", hud.transform);
		// The challenge object is the label's own object.
		hud.ChallengeObject = hud.ChallengeText.gameObject;
		Add<MomoCam>("MomoCam", null);
		// Tagged MainCamera so that Camera.main finds it.
		Add<Camera>("Camera", null).tag = "MainCamera";
		ball = Add<SphereCollider>("Momo", null);
		ball.gameObject.layer = 8;
		ball.gameObject.AddComponent<Rigidbody>();
	}

	private static T Add<T>(string name, Transform parent) where T : Component
	{
		GameObject go = new GameObject(name);
		// A null parent leaves the object at the scene root.
		go.transform.parent = parent;
		return go.AddComponent<T>();
	}

	private Flipper NewFlipper(FlipperDirection direction)
	{
		Flipper flipper = Add<Flipper>(direction + "Flipper", null);
		flipper.gameObject.AddComponent<HingeJoint>();
		flipper.Direction = direction;
		// The flipper's renderer is also its visibility check.
		flipper.rendererForIsVisibleCheck = flipper.gameObject.AddComponent<Renderer>();
		return flipper;
	}

	private static void Touch(float x)
	{
		// One touch beginning at fraction x of the screen width; it stays in place until the next
		// SetTouches call.
		Input.SetTouches(new Touch[] { new Touch(0, new Vector2(Screen.width * x, 100f), TouchPhase.Began) });
	}

	[Fact]
	public void TouchesOnTheOuterQuartersFlipTheirSideAndTheMiddleOnlyCountsAsCentre()
	{
		Flipper left = NewFlipper(FlipperDirection.Left);
		Flipper right = NewFlipper(FlipperDirection.Right);
		Run(0.1f);
		points.StartPointsCounter();
		// 0.6 of the width is in the middle, so it counts only as a centre touch and the right
		// flipper stays down.
		Touch(0.6f);
		Run(0.3f);
		Assert.True(GameInput.Instance.TouchedCenterOfScreen);
		Assert.Equal(FlipperState.Down, right.State);
		// 0.9 is in the right outer quarter, so the right flipper goes up and the left one stays
		// down.
		Touch(0.9f);
		Run(0.3f);
		Assert.False(GameInput.Instance.TouchedCenterOfScreen);
		Assert.Equal(FlipperState.Up, right.State);
		Assert.Equal(FlipperState.Down, left.State);
		// With no touches, the right flipper drops again.
		Input.SetTouches(null);
		Run(0.3f);
		Assert.Equal(FlipperState.Down, right.State);
	}

	[Fact]
	public void PcInputTakesArrowKeysAndTheMouseByScreenHalf()
	{
		PcInput pc = new PcInput();
		Input.SetKey(KeyCode.RightArrow, true);
		// Down is true only on the frame the key is pressed; after a step only the held state
		// remains.
		Assert.True(pc.FlipperRightDown && pc.FlipperRight);
		Assert.False(pc.FlipperLeft);
		Engine.Step(0.02f);
		Assert.False(pc.FlipperRightDown);
		Assert.True(pc.FlipperRight);
		Input.SetKey(KeyCode.RightArrow, false);
		Assert.True(pc.FlipperRightUp);
		// The mouse at 0.4 of the width is in the left half, so it works the left flipper.
		Input.SetMousePosition(new Vector3(Screen.width * 0.4f, 10f, 0f));
		Input.SetMouseButton(0, true);
		Assert.True(pc.FlipperLeftDown);
		Assert.False(pc.FlipperRight);
	}

	[Fact]
	public void DoubleSidedFlipperRunsItsMotorEachWayAndSpringsBackUnlessThePlungerHoldsTheBall()
	{
		Plunger plunger = Add<Plunger>("Plunger", null);
		plunger.gameObject.AddComponent<SphereCollider>().isTrigger = true;
		HingeJoint hinge = Add<HingeJoint>("Double", null);
		DoubleSidedFlipper flipper = hinge.gameObject.AddComponent<DoubleSidedFlipper>();
		flipper.minAngle = -30f;
		flipper.maxAngle = 45f;
		Run(0.1f);
		// The hinge's upper limit is taken from maxAngle.
		Assert.Equal(45f, hinge.limits.max);
		// A left touch runs the motor at +_speed, a right touch at -_speed, and no touch switches
		// to the spring with the motor off.
		Touch(0.1f);
		Run(0.1f);
		Assert.True(hinge.useMotor);
		Assert.Equal(flipper._speed, hinge.motor.targetVelocity);
		Touch(0.9f);
		Run(0.1f);
		Assert.Equal(-flipper._speed, hinge.motor.targetVelocity);
		Input.SetTouches(null);
		Run(0.1f);
		Assert.True(hinge.useSpring && !hinge.useMotor);
		// Once the plunger holds the ball, a touch no longer starts the motor.
		plunger.SendMessage("OnTriggerEnter", ball);
		Touch(0.1f);
		Run(0.1f);
		Assert.False(hinge.useMotor);
	}

	[Theory]
	[InlineData(AcceleratorType.SetForce, 0f)]
	[InlineData(AcceleratorType.AddForce, 3f)]
	public void AcceleratorPushesTheBallAlongItsHeadingByTwoAndAHalfTimesItsMass(AcceleratorType type, float keptX)
	{
		Accelerator accelerator = Add<Accelerator>("Accelerator", null);
		// SetForce replaces the ball's x speed of 3 with 0, while AddForce keeps it. In both cases
		// z becomes 10 for Speed 4 and mass 2, along the accelerator's unrotated heading, +z.
		accelerator.Type = type;
		accelerator.Speed = 4;
		accelerator.Sounds = new AudioClip[0];
		ball.rigidbody.mass = 2f;
		ball.rigidbody.velocity = new Vector3(3f, 0f, 0f);
		accelerator.SendMessage("OnTriggerEnter", ball);
		Assert.Equal(new Vector3(keptX, 0f, 10f), ball.rigidbody.velocity);
	}

	[Fact]
	public void CannonHoldsTheBallInItsCupThenShootsItAndScoresOnce()
	{
		AutoCanon canon = Add<AutoCanon>("Canon", null);
		canon.transform.position = new Vector3(5f, 2f, 0f);
		canon.gameObject.AddComponent<SphereCollider>();
		canon.ShootAnim = canon.gameObject.AddComponent<Animation>();
		canon.ActiveAnimGameObj = canon.gameObject;
		canon.gameObject.AddComponent<Renderer>();
		// The mask admits only layer 8, the ball's layer.
		canon.LayerMask = 1 << 8;
		canon.Force = 4;
		canon.UpForce = 6;
		canon.UseOnce = true;
		Run(0.1f);
		ball.rigidbody.velocity = new Vector3(1f, 0f, -8f);
		canon.SendMessage("OnTriggerEnter", ball);
		Run(0.1f);
		Assert.True(canon.IsTriggered);
		Assert.True(ball.rigidbody.isKinematic);
		// The ball is held kinematic half a unit above the cannon at (5, 2, 0) and scores nothing
		// yet.
		Assert.Equal(new Vector3(5f, 2.5f, 0f), ball.transform.position);
		Assert.Equal(0, points.InGamePoints);
		Run(1f);
		Assert.False(ball.rigidbody.isKinematic);
		// After a second it is shot with velocity (0, 15, 10) and scores 10; UseOnce turns the
		// collider off.
		Assert.Equal(new Vector3(0f, 15f, 10f), ball.rigidbody.velocity);
		Assert.Equal(10, points.InGamePoints);
		Assert.False(canon.collider.enabled);
	}

	[Fact]
	public void SpikesOfOneColourPayEachOnceTheSetIsComplete()
	{
		SpikeToggleController controller = Add<SpikeToggleController>("Spikes", null);
		SpikeColor red = new SpikeColor();
		// One colour entry, with three spike children under the controller.
		controller.spikeColors = new SpikeColor[] { red };
		Collision hit = new Collision(ball);
		GameObject[] spikes = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			spikes[i] = Add<SphereCollider>("Spike" + i, controller.transform).gameObject;
			spikes[i].AddComponent<Renderer>();
		}
		Run(0.1f);
		spikes[0].SendMessage("OnCollisionEnter", hit);
		spikes[1].SendMessage("OnCollisionEnter", hit);
		Run(0.1f);
		// Hitting spike 1 again adds nothing; the set pays 300 for its three spikes only when
		// spike 2 completes it.
		spikes[1].SendMessage("OnCollisionEnter", hit);
		Assert.Equal(0, points.InGamePoints);
		spikes[2].SendMessage("OnCollisionEnter", hit);
		Assert.Equal(300, points.InGamePoints);
	}

	[Fact]
	public void BlocksScoreAndBreakAfterTheirAnimationAndBreakingAllCompletesTheChallenge()
	{
		// Wolverine with a blocks challenge; each block's animation lasts 0.5 s and block 1 needs
		// two hits.
		DestroyAllBlocksChallenge challenge = ActiveChallenge<DestroyAllBlocksChallenge>(LevelName.Wolverine);
		BreakableBlock[] blocks = new BreakableBlock[2];
		for (int i = 0; i < 2; i++)
		{
			GameObject go = new GameObject("Block" + i);
			go.AddComponent<SphereCollider>();
			go.AddComponent<Animation>().clip = new AnimationClip();
			go.animation.clip.length = 0.5f;
			blocks[i] = go.AddComponent<BreakableBlock>();
			blocks[i].Sounds = new AudioClip[0];
		}
		blocks[1].HitsTillBreak = 2;
		Run(0.1f);
		ChallengeManager.Instance.OnLevelStart((ScoreLevel)GameManager.Instance.CurrentLevel);
		Run(0.1f);
		Collision hit = new Collision(ball);
		// The hit has one contact at the origin with a forward normal.
		hit.contacts = new ContactPoint[] { new ContactPoint(Vector3.zero, Vector3.forward, null, null) };
		blocks[0].SendMessage("OnCollisionEnter", hit);
		Run(0.3f);
		// The first block scores 10 and the HUD counts down, but the block stays active until its
		// 0.5 s animation ends, between 0.3 s and 0.6 s.
		Assert.Equal(10, points.InGamePoints);
		Assert.Equal("1 blocks left", hud.ChallengeText.text);
		Assert.False(blocks[0].AnimFinished);
		Assert.True(blocks[0].gameObject.activeSelf);
		Run(0.3f);
		Assert.False(blocks[0].gameObject.activeSelf);
		// A block of two hits still takes its second.
		blocks[1].SendMessage("OnCollisionEnter", hit);
		// After the first of its two hits, the block's collider stays enabled.
		Assert.True(blocks[1].collider.enabled);
		blocks[1].SendMessage("OnCollisionEnter", hit);
		Assert.True(LevelCompleted(challenge));
	}

	[Fact]
	public void ABlockUnderTheStalactitesCountsOnceForTheBlocksChallenge()
	{
		ActiveChallenge<DestroyMultipleBlocksChallenge>(LevelName.Wolverine);
		GameObject block = new GameObject("Block");
		block.transform.parent = new GameObject("Stalactites").AddComponent<StalactiteGroup>().transform;
		block.AddComponent<SphereCollider>();
		block.AddComponent<Animation>().clip = new AnimationClip();
		block.AddComponent<BreakableBlock>().Sounds = new AudioClip[0];
		Run(0.1f);
		ChallengeManager.Instance.OnLevelStart((ScoreLevel)GameManager.Instance.CurrentLevel);
		Run(0.1f);
		Collision hit = new Collision(ball);
		hit.contacts = new ContactPoint[] { new ContactPoint(Vector3.zero, Vector3.forward, null, null) };
		block.SendMessage("OnCollisionEnter", hit);
		// One block hit under a StalactiteGroup lowers the challenge count by one.
		Assert.Equal("29 blocks to go", hud.ChallengeText.text);
	}

	[Fact]
	public void AKeyOpensOneCageAndACageWithoutAKeyBouncesTheBall()
	{
		GameObject key = new GameObject("Key");
		key.AddComponent<SphereCollider>();
		// Adds the Key component by its type name.
		key.AddComponent("Key");
		Cage[] cages = new Cage[2];
		for (int i = 0; i < 2; i++)
		{
			cages[i] = Add<Cage>("Cage" + i, null);
			cages[i].gameObject.AddComponent<Animation>();
			cages[i].Sound = new AudioClip[0];
		}
		Collision hit = new Collision(ball);
		hit.contacts = new ContactPoint[] { new ContactPoint(Vector3.zero, Vector3.forward, null, null) };
		Run(0.1f);
		key.SendMessage("OnCollisionEnter", hit);
		Run(0.1f);
		// Collecting the key destroys it and adds one to the inventory.
		Assert.True(key == null);
		Assert.Equal(1, InventoryManager.Instance.KeyCount);
		cages[0].SendMessage("OnCollisionEnter", hit);
		cages[1].SendMessage("OnCollisionEnter", hit);
		Run(0.1f);
		// The key opens the first cage and is used up; the second cage stays closed. The only
		// points are the 10 from opening the cage.
		Assert.True(cages[0] == null);
		Assert.Equal(0, InventoryManager.Instance.KeyCount);
		Assert.True(cages[1] != null);
		Assert.Equal(10, points.InGamePoints);
	}

	[Theory]
	[InlineData(50, true)]
	[InlineData(51, false)]
	public void EfficiencyCountsOneShotPerFlipWithTheBallOnTheFlipper(int shots, bool completed)
	{
		EfficiencyChallenge challenge = ActiveChallenge<EfficiencyChallenge>(LevelName.Superman);
		Flipper left = NewFlipper(FlipperDirection.Left);
		Run(0.1f);
		points.StartPointsCounter();
		ChallengeManager.Instance.OnLevelStart((ScoreLevel)GameManager.Instance.CurrentLevel);
		for (int i = 0; i < shots; i++)
		{
			// The ball rests on the lowered flipper before the flip, which is no shot.
			left.SendMessage("OnCollisionEnter", new Collision(ball));
			Run(0.3f);
			Touch(0.1f);
			Run(0.5f);
			left.SendMessage("OnCollisionExit", new Collision(ball));
			Input.SetTouches(null);
			Run(0.3f);
		}
		// Fifty shots complete the challenge with "0 shots left"; a fifty-first fails it.
		Assert.Equal(completed ? "0 shots left" : "You did not complete the challenge", hud.ChallengeText.text);
		Assert.Equal(completed, LevelCompleted(challenge));
	}

	[Theory]
	[InlineData(FlipperDirection.Left, true)]
	[InlineData(FlipperDirection.Right, false)]
	public void LeftFlipperTargetsFailsWhenATargetIsHitOffTheRightFlipper(FlipperDirection last, bool completed)
	{
		LeftFlipperTargets challenge = ActiveChallenge<LeftFlipperTargets>(LevelName.Superman);
		Target[] targets = { Add<Target>("Target0", null), Add<Target>("Target1", null) };
		Flipper left = NewFlipper(FlipperDirection.Left);
		Flipper right = NewFlipper(FlipperDirection.Right);
		Run(0.1f);
		ChallengeManager.Instance.OnLevelStart((ScoreLevel)GameManager.Instance.CurrentLevel);
		Run(0.1f);
		Collision hit = new Collision(ball);
		// Whichever flipper last hit the ball decides the next target: a hit off the left one
		// keeps the challenge going, and a hit off the right one fails it.
		left.SendMessage("OnCollisionEnter", hit);
		targets[0].SendMessage("OnCollisionEnter", hit);
		Run(0.1f);
		(last == FlipperDirection.Left ? left : right).SendMessage("OnCollisionEnter", hit);
		targets[1].SendMessage("OnCollisionEnter", hit);
		// Once decided, later hits off the other flipper change nothing.
		(last == FlipperDirection.Left ? right : left).SendMessage("OnCollisionEnter", hit);
		targets[0].SendMessage("OnCollisionEnter", hit);
		targets[1].SendMessage("OnCollisionEnter", hit);
		Assert.Equal(completed ? "You completed the challenge!" : "You did not complete the challenge", hud.ChallengeText.text);
		Assert.Equal(completed, LevelCompleted(challenge));
	}
}
