/*
 * Tests level-end panels and the Cyvitra boss on a hand-built level scene. Level instantiates the
 * manager prefabs and adds the main camera, the level managers and an in-game GUI holding HUD,
 * game-over, pause, cutscene and dialog panels, then starts the level and the points counter.
 * Arena adds a one-wave, one-guard arena for the Magneto level. The constructor records every
 * error and exception log with its stack, and each test ends by asserting none occurred. The
 * LevelSelect scene entry sets a flag when loaded, so tests can see when a panel leaves for level
 * select.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class VariantTests : GameTest
{
	private readonly List<string> errors = new List<string>();
	private HUDController hud;
	private bool levelSelect;

	public VariantTests()
	{
		Application.RegisterLogCallback(delegate(string text, string stack, LogType type)
		{
			if (type == LogType.Error || type == LogType.Exception)
			{
				errors.Add(text + stack);
			}
		});
		Engine.Scenes["LevelSelect"] = delegate { levelSelect = true; };
	}

	private static GameObject Child(string name, Component parent)
	{
		GameObject go = new GameObject(name);
		// A null parent puts the object at the scene root.
		go.transform.parent = parent == null ? null : parent.transform;
		return go;
	}

	private static T Add<T>(string name, Component parent) where T : Component
	{
		return Child(name, parent).AddComponent<T>();
	}

	// The boot scene's managers, then the level scene's part: its managers, camera, HUD and in-game GUI.
	private void Level(LevelName level)
	{
		Object.Instantiate(Resources.Load("Managers/GameManagers"));
		Object.Instantiate(Resources.Load("Managers/AchievementManager"));
		Object.Instantiate(Resources.Load("Managers/AnimationCurves"));
		new GameObject("PellaLix").AddComponent<PellaLix>();
		// Set after the prefabs exist and before the HUD and panels start.
		GameManager.Instance.CurrentLevel = GameManager.Instance.GetLevel(level);
		// Tagged MainCamera, the tag Camera.main looks up.
		Add<Camera>("Camera", null).tag = "MainCamera";
		PointsManager points = Add<PointsManager>("Level", null);
		points.PointsPlingPrefab = Add<TextMesh>("PointsPling", null).gameObject;
		points.PointsPlingPrefab.AddComponent<PointsPling>();
		points.gameObject.AddComponent<InventoryManager>();
		points.gameObject.AddComponent<GameEventManager>();
		points.gameObject.AddComponent<CameraFadeController>();
		IngameGUIControllerNgui gui = Add<IngameGUIControllerNgui>("GUI", null);
		Add<Camera>("GUICamera", gui);
		hud = Add<HUDController>("HUD", gui);
		hud.gameObject.AddComponent<UIPanel>();
		hud.PointsText = Add<UILabel>("Points", hud);
		hud.TimeText = Add<UILabel>("Time", hud);
		hud.ChallengeText = Add<UILabel>("ChallengeText", hud);
		hud.ChallengeObject = hud.ChallengeText.gameObject;
		hud.BreakHearts = new GameObject[0];
		GameOverPanelController over = Add<GameOverPanelController>("GameOver", gui);
		over.MomoAnimation = over.gameObject.AddComponent<Animation>();
		// One empty clip serves as both clips and is added to the animation under its own name.
		over.clip = over.clip2 = new AnimationClip();
		over.MomoAnimation.AddClip(over.clip, over.clip.name);
		over.BlurryBackground = Add<UITexture>("BG", over);
		over.fadeInObjects = new TweenColor[0];
		Add<PausePanelController>("Pause", gui);
		Add<CutscenePanelController>("Cutscene", gui);
		DialogPanelController dialog = Add<DialogPanelController>("Dialog", gui);
		dialog.characterPortrait = Add<UITexture>("Portrait", dialog);
		dialog.portraitBackground = Add<UISprite>("PortraitBG", dialog);
		dialog.dialogText = Add<UILabel>("Text", dialog);
		dialog.dialogBackground = Add<UISprite>("TextBG", dialog);
		// The 0.1 s run lets the objects start before the level start and the points counter.
		Run(0.1f);
		GameManager.Instance.OnLevelStart();
		points.StartPointsCounter();
	}

	// The Magneto scene's arena: one wave holding one guard.
	private static ArenaWaveGenerator Arena()
	{
		ArenaWaveGenerator arena = Add<ArenaWaveGenerator>("Arena", null);
		// Zero start and hide delays let the wave and the guard act without waiting.
		arena.StartDelay = 0f;
		arena.Waves = new ArenaWave[] { Add<ArenaWave>("Wave", arena) };
		Guard owl = Add<SphereCollider>("Owl", arena.Waves[0]).gameObject.AddComponent<Guard>();
		owl.DefeatedHideDelay = 0f;
		arena.Waves[0].Triggers = new GameTrigger[] { owl };
		Run(0.1f);
		return arena;
	}

	[Fact]
	public void TheArenasFinalWaveCompletesTheLevelAndItsPanelCountsUpThePointsBeforeLevelSelect()
	{
		Level(LevelName.Magneto);
		ArenaWaveGenerator arena = Arena();
		PointsManager.Instance.AddPoints(30000);
		((Guard)arena.CurrentWave.Triggers[0]).GetHit();
		Assert.True(arena.completedGame);

		// The scene's arena FSM ends the level on the generator's "Endlevel".
		GameManager.Instance.CompletedLevel();
		ArenaVictoryPanelController panel = ArenaVictoryPanelController.Instance;
		Run(3f);
		// At 3 s the total is still counting up, strictly between 0 and 30000. By 8 s it reads
		// 30000, with the first star and a new highscore shown.
		Assert.InRange(int.Parse(panel.TotalScoreLabel.text), 1, 29999);
		Run(5f);
		Assert.Equal("30000", panel.TotalScoreLabel.text);
		Assert.True(panel.Star1.enabled);
		Assert.True(panel.NewHighscore.enabled);
		Assert.False(levelSelect);
		// OK leaves for level select within 2 s, saving the 30000 highscore and unlocking Loki.
		panel.OnOKClick();
		Run(2f);
		Assert.True(levelSelect);
		Assert.Equal(30000, ChallengeManager.Instance.GetLevel(LevelName.Magneto).Highscore);
		Assert.False(GameManager.Instance.GetLevel(LevelName.Loki).Locked);
		Assert.Empty(errors);
	}

	[Fact]
	public void OutOfLivesInTheArenaEndsItsWavesAndShowsTheArenaPanelNotTheGameOverPanel()
	{
		Level(LevelName.Magneto);
		ArenaWaveGenerator arena = Arena();
		int failed = 0;
		arena.Failed += delegate { failed++; };
		PointsManager.Instance.AddPoints(5000);
		// Losing the one remaining life brings the failure about a second later: the panel is
		// still hidden at 0.9 s and shown by 1.1 s.
		InventoryManager.Instance.SetLifeCount(1);
		InventoryManager.Instance.LoseLife("Guard");
		Run(0.9f);
		ArenaVictoryPanelController panel = ArenaVictoryPanelController.Instance;
		Assert.True(panel.Hidden);
		Run(0.2f);
		Assert.Equal(1, failed);
		Assert.False(arena.CurrentWave.IsRunning);
		Assert.False(arena.completedGame);
		Assert.False(panel.Hidden);
		// The arena panel is shown in place of the game-over panel, which stays hidden, and the
		// arena panel counts up to the 5000 points.
		Assert.True(GameOverPanelController.Instance.Hidden);
		Run(10f);
		Assert.Equal("5000", panel.TotalScoreLabel.text);
		Assert.Empty(errors);
	}

	[Fact]
	public void TheLokiPanelCountsUpItsTotalATapSkipsToItAndOkLeavesForLevelSelect()
	{
		Level(LevelName.Loki);
		PointsManager.Instance.AddPoints(45000);
		GameManager.Instance.CompletedLevel();
		LokiVictoryPanelController panel = LokiVictoryPanelController.Instance;
		Run(2f);
		Assert.InRange(int.Parse(panel.TotalScoreLabel.text), 1, 44999);
		// A press and release skips the count-up straight to 45000.
		Input.SetMouseButton(0, true);
		Engine.Step(0.02f);
		Input.SetMouseButton(0, false);
		Run(0.1f);
		Assert.Equal("45000", panel.TotalScoreLabel.text);
		// 45000 earns the second star but not the third, and the new-highscore mark appears only
		// 1.5 s later.
		Assert.True(panel.Star2.enabled);
		Assert.False(panel.Star3.enabled);
		Assert.False(panel.NewHighscore.enabled);
		Run(1.5f);
		Assert.True(panel.NewHighscore.enabled);
		Assert.False(levelSelect);
		panel.OnOKClick();
		Run(2f);
		Assert.True(levelSelect);
		Assert.Equal(45000, ChallengeManager.Instance.GetLevel(LevelName.Loki).Highscore);
		Assert.Empty(errors);
	}

	[Theory]
	[InlineData(LevelName.Superman, true)]
	[InlineData(LevelName.Loki, false)]
	public void DrainingCyvitrasBallCostsHerLivesNotMomosAndHerLastFailsOnlyAStoryLevel(LevelName level, bool fails)
	{
		// Cyvitra is in the scene before the HUD starts.
		Add<Cyvitra>("Cyvitra", null);
		Level(level);
		hud.CyvitraHearts = Add<UITiledSprite>("CyvitraHearts", hud);
		// The hearts bar starts 90 wide, 30 per life, so after each drain its width is 30 × her
		// remaining lives.
		hud.CyvitraHearts.transform.localScale = new Vector3(90f, 30f, 1f);
		hud.CyvitraFinalHeart = Add<Animation>("CyvitraFinalHeart", hud).gameObject.AddComponent<UISprite>();
		hud.CyvitraBreakHearts = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			hud.CyvitraBreakHearts[i] = Add<Animation>("Break" + i, hud).gameObject;
		}
		hud.ActivateBossBar(BossBarType.Cyvitra);
		CanonDrain drain = Add<CanonDrain>("CanonDrain", null);
		Child("Active", Add<Animation>("Model", drain));
		drain.ActiveOnStart = true;
		drain.EnterSound = drain.StaySound = drain.ShootSound = Resources.Load<AudioClip>("Audio/bonus");
		// The ball's collider sits on layer 12, on a child of the object that carries
		// BallController.
		SphereCollider ball = Add<SphereCollider>("Ball", Child("CyvitraBall", null).transform);
		ball.gameObject.layer = 12;
		ball.gameObject.AddComponent<Rigidbody>();
		ball.transform.parent.gameObject.AddComponent<BallController>().PinballRigidBody = ball.rigidbody;
		// 500 points go in so the three drains' deductions show: 500 - 3 × 100 = 200.
		PointsManager.Instance.AddPoints(500);
		Run(0.1f);
		for (int i = 3; i > 0; i--)
		{
			// The physics engine reports the ball in the trigger again before the next physics step.
			drain.SendMessage("OnTriggerStay", ball);
			Engine.Step(0.01f);
			drain.SendMessage("OnTriggerStay", ball);
			Run(0.1f);
			Assert.Equal(i - 1, Cyvitra.Instance.LivesLeft);
			// After the first drain she has 2 lives and the bar is 60 wide. The final heart shows
			// at one life left, and on Loki also at zero, where her last life does not fail the
			// level.
			Assert.Equal(30f * (i - 1), hud.CyvitraHearts.transform.localScale.x, 3);
			Assert.Equal(i == 2 || (i == 1 && !fails), hud.CyvitraFinalHeart.gameObject.activeSelf);
			Run(1.5f);
			// The ball is shot back after every drain but the last, which leaves it held
			// kinematic.
			Assert.Equal(i > 1, !ball.rigidbody.isKinematic);
		}
		Assert.Equal(200, PointsManager.Instance.InGamePoints);
		// Momo's lives stay at 3, and the game-over panel shows only for Superman.
		Assert.Equal(3, InventoryManager.Instance.LivesLeft);
		Assert.Equal(fails, !GameOverPanelController.Instance.Hidden);
		Assert.Empty(errors);
	}
}
