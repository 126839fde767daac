/*
 * Assembles the Superman level scene in the constructor (boot managers, PellaLix, camera, points
 * and inventory managers, and the in-game GUI panels with just the widgets they use), then plays
 * it in 0.1 s frames. Each test feeds game events by SendMessage or manager calls and reads the
 * outcome from the HUD, the panels, saved progress or the managers. Errors and exceptions logged
 * along the way are collected with their stack traces.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class PlayTests : GameTest
{
	private readonly List<string> errors = new List<string>();
	private readonly PointsManager points;
	private readonly HUDController hud;

	// The boot scene's managers, then the Superman scene's part: its managers, camera, HUD and in-game GUI.
	public PlayTests()
	{
		Application.RegisterLogCallback(delegate(string text, string stack, LogType type)
		{
			if (type == LogType.Error || type == LogType.Exception)
			{
				errors.Add(text + stack);
			}
		});
		Object.Instantiate(Resources.Load("Managers/GameManagers"));
		Object.Instantiate(Resources.Load("Managers/AchievementManager"));
		new GameObject("PellaLix").AddComponent<PellaLix>();
		// Superman is the level the scene plays unless a test picks another before Play.
		GameManager.Instance.CurrentLevel = GameManager.Instance.GetLevel(LevelName.Superman);
		Add<Camera>("Camera", null).tag = "MainCamera";
		GameObject level = new GameObject("Level");
		PointsPling pling = Add<PointsPling>("PointsPling", null);
		pling.gameObject.AddComponent<TextMesh>();
		points = level.AddComponent<PointsManager>();
		points.PointsPlingPrefab = pling.gameObject;
		level.AddComponent<InventoryManager>();
		level.AddComponent<GameEventManager>();
		level.AddComponent<CameraFadeController>();

		IngameGUIControllerNgui gui = Add<IngameGUIControllerNgui>("GUI", null);
		Add<Camera>("GUICamera", gui.transform);
		hud = Add<HUDController>("HUD", gui.transform);
		hud.gameObject.AddComponent<UIPanel>();
		hud.PointsText = Add<UILabel>("Points", hud.transform);
		hud.TimeText = Add<UILabel>("Time", hud.transform);
		hud.Hearts = Add<UITiledSprite>("Hearts", hud.transform);
		// Hearts start 90 wide; the hearts test expects 30 less per life lost, 90 to 60 to 30.
		hud.Hearts.transform.localScale = new Vector3(90f, 30f, 1f);
		hud.FinalHeart = Add<UISprite>("FinalHeart", hud.transform);
		hud.FinalHeart.gameObject.AddComponent<Animation>();
		hud.BreakHearts = new GameObject[0];
		hud.ChallengeText = Add<UILabel>("ChallengeText", hud.transform);
		hud.ChallengeObject = hud.ChallengeText.gameObject;
		GameOverPanelController over = Add<GameOverPanelController>("GameOver", gui.transform);
		over.MomoAnimation = over.gameObject.AddComponent<Animation>();
		// Both clips are one instance, added to MomoAnimation under its own name.
		over.clip = over.clip2 = new AnimationClip();
		over.MomoAnimation.AddClip(over.clip, over.clip.name);
		over.BlurryBackground = Add<UITexture>("BG", over.transform);
		over.fadeInObjects = new TweenColor[0];
		Add<PausePanelController>("Pause", gui.transform);
		Add<CutscenePanelController>("Cutscene", gui.transform);
		DialogPanelController dialog = Add<DialogPanelController>("Dialog", gui.transform);
		dialog.characterPortrait = Add<UITexture>("Portrait", Add<Transform>("Left", dialog.transform));
		dialog.portraitBackground = Add<UISprite>("PortraitBG", dialog.transform);
		dialog.dialogText = Add<UILabel>("Text", Add<Transform>("Right", dialog.transform));
		dialog.dialogBackground = Add<UISprite>("TextBG", dialog.transform);
		// Five 0.02 s frames so the GUI and managers are set up before any test acts.
		Run(0.1f);
	}

	private static T Add<T>(string name, Transform parent) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		// Every GameObject already has a Transform, which cannot be added again, so for T =
		// Transform the existing one is returned; this gives plain grouping nodes such as Left and
		// Right.
		return typeof(T) == typeof(Transform) ? go.GetComponent<T>() : go.AddComponent<T>();
	}

	private void Play(float seconds)
	{
		// Starts the level and then the points counter; frames of 0.1 s keep long runs short.
		GameManager.Instance.OnLevelStart();
		points.StartPointsCounter();
		Run(seconds, 0.1f);
	}

	[Fact]
	public void BumperHitsScoreWithAPopupAndTheHudShowsPointsAndTime()
	{
		Bouncer bumper = Add<Bouncer>("Bumper", null);
		bumper.Sound = new AudioClip[0];
		GameObject momo = new GameObject("Momo");
		momo.layer = 8;
		momo.AddComponent<Rigidbody>();
		Collision hit = new Collision(momo.AddComponent<SphereCollider>());
		hit.contacts = new ContactPoint[] { new ContactPoint(new Vector3(1f, 0f, 2f), Vector3.forward, null, null) };
		// 65 s of play shows as "1:05" on the HUD clock.
		Play(65f);
		bumper.SendMessage("OnCollisionEnter", hit);
		// Two hits together are expected to give 18 points and leave a "10" popup active.
		bumper.SendMessage("OnCollisionEnter", hit);
		Engine.Step(0.02f);
		Assert.Equal(18, points.InGamePoints);
		Assert.Equal("18", hud.PointsText.text);
		Assert.Equal("1:05", hud.TimeText.text);
		Assert.Contains(Object.FindObjectsOfType<TextMesh>(), delegate(TextMesh t) { return t.text == "10" && t.gameObject.activeSelf; });
		Assert.Equal(-1.4f, momo.rigidbody.position.z, 3);
		Assert.Empty(errors);
	}

	[Fact]
	public void QuickStarsAddTheRisingMultiplierUntilTheComboWindowEnds()
	{
		GameObject momo = new GameObject("Momo");
		momo.layer = 8;
		Collider ball = momo.AddComponent<SphereCollider>();
		for (int i = 0; i < 4; i++)
		{
			// The first three stars land with no frames between them; the fourth comes after 1.1
			// s, past the combo window the name refers to.
			if (i == 3)
			{
				Run(1.1f);
			}
			Add<Star>("Star", null).SendMessage("OnTriggerEnter", ball);
		}
		Assert.Equal(430, points.InGamePoints);
		// The call is expected to return 0 when deducting more than the 430 held.
		Assert.Equal(0, points.AddPoints(-1000));
	}

	[Fact]
	public void HeartsFollowTheLivesAndTheLastLifeLostShowsTheGameOverPanel()
	{
		Play(1f);
		InventoryManager.Instance.LoseLife("drain");
		Run(0.1f);
		Assert.Equal(60f, hud.Hearts.transform.localScale.x, 3);
		InventoryManager.Instance.LoseLife("drain");
		Run(0.1f);
		Assert.Equal(30f, hud.Hearts.transform.localScale.x, 3);
		// With one life left the final heart is shown.
		Assert.True(hud.FinalHeart.gameObject.activeSelf);
		InventoryManager.Instance.LoseLife("drain");
		// After the last life the game-over panel is still hidden at 0.5 s and shown by 1.1 s,
		// with the game paused at timeScale 0 and the drama music on.
		Run(0.5f);
		Assert.True(GameOverPanelController.Instance.Hidden);
		Run(0.6f);
		Assert.False(GameOverPanelController.Instance.Hidden);
		Assert.True(hud.Hidden);
		Assert.True(points.IsTimerPaused);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(MusicPlayer.MusicType.Drama, MusicPlayer.Instance.currentPlayingMusicType);
		Assert.Empty(errors);
	}

	[Fact]
	public void ADrainZoneFailsTheLevelOnlyOnceTheBallHasLeftIt()
	{
		GameObject zone = new GameObject("Drain");
		zone.AddComponent<SphereCollider>();
		zone.AddComponent<EndGame>().Type = EndGameType.BallDrain;
		Collider ball = new GameObject("Momo").AddComponent<SphereCollider>();
		Play(0.1f);
		// Entering alone does not fail the level; only an exit and a fresh entry do, and that path
		// uses no lives.
		zone.SendMessage("OnTriggerEnter", ball);
		Run(0.1f);
		Assert.True(GameOverPanelController.Instance.Hidden);
		zone.SendMessage("OnTriggerExit", ball);
		zone.SendMessage("OnTriggerEnter", ball);
		Run(0.1f);
		Assert.False(GameOverPanelController.Instance.Hidden);
		Assert.Equal(3, InventoryManager.Instance.LivesLeft);
	}

	[Fact]
	public void ACompletedLevelIsSavedAndTheVictoryPanelCountsUpItsBonusesBeforeLevelSelect()
	{
		bool levelSelect = false;
		Engine.Scenes["LevelSelect"] = delegate { levelSelect = true; };
		// 100 s of play plus 15000 points; the panel counts up to a total of 21330 with a 5 %
		// bonus, the second star but not the third, and a new highscore.
		Play(100f);
		points.AddPoints(15000);
		GameManager.Instance.CompletedLevel();
		VictoryPanelController panel = VictoryPanelController.Instance;
		Run(2f);
		Assert.Equal("Challenge Complete", panel.TopMessage.text);
		// The first OK starts the bonus count; 0.8 s in, the total is expected to be part way,
		// between 1000 and 14000.
		panel.SendMessage("OnOKClick");
		Run(0.8f);
		Assert.InRange(int.Parse(panel.TotalScoreLabel.text), 1000, 14000);
		Run(10f);
		Assert.Equal("21330", panel.TotalScoreLabel.text);
		Assert.Equal("5 %", panel.TotalBonusScoreLabel.text);
		Assert.Equal(0.2f, panel.ChallengeMultiplier.sliderValue);
		Assert.True(panel.Star2.enabled);
		Assert.False(panel.Star3.enabled);
		Assert.True(panel.NewHighscore.enabled);
		Assert.False(levelSelect);
		// Only the second OK leads on to level select.
		panel.SendMessage("OnOKClick");
		Run(3f);
		Assert.True(levelSelect);
		Assert.Empty(errors);

		// Restart with only GameManagers, so everything checked below came back from saved data.
		Engine.Reset();
		Object.Instantiate(Resources.Load("Managers/GameManagers"));
		Run(0.1f);
		ScoreLevel superman = ChallengeManager.Instance.GetLevel(LevelName.Superman);
		Assert.Equal(21330, superman.Highscore);
		Assert.True(superman.IsTwoStarUnlocked);
		Assert.False(superman.IsThreeStarUnlocked);
		Assert.False(GameManager.Instance.GetLevel(LevelName.Silversurfer).Locked);
		// Challenge 11 is recorded as completed and rank 2 becomes the active challenge.
		Assert.Equal(new int[] { 11 }, ProgressionManager.Instance.GetCompletedChallenges());
		Assert.Equal(2, ChallengeManager.Instance.ActiveChallenge(superman).Rank);
	}

	[Theory]
	[InlineData(170f, true)]
	[InlineData(185f, false)]
	public void TheSpeedChallengeOfRankTwoIsBriefedThenPassesOnlyWithinItsTime(float seconds, bool completed)
	{
		ChallengeManager challenges = ChallengeManager.Instance;
		ScoreLevel superman = challenges.GetLevel(LevelName.Superman);
		// Completing the rank-1 challenge first makes the 180 s speed challenge the one briefed at
		// level start.
		challenges.CompleteChallenge(challenges.ActiveChallenge(superman));
		Play(0.2f);
		Assert.IsType<SpeedChallenge>(challenges.CurrentChallenge);
		Assert.Equal("Finish within 180 seconds", hud.ChallengeText.text);
		Assert.True(hud.ChallengeObject.activeSelf);
		Run(seconds, 0.1f);
		// About 170 s in, the HUD counts 10 seconds left; at 185 s, past 180, it reports failure.
		Assert.Equal(completed ? "10 seconds left" : "You did not complete the challenge", hud.ChallengeText.text);
		challenges.OnLevelCompleted();
		// A pass moves the active rank on to 3 and adds a second completed challenge.
		Assert.Equal(completed ? 3 : 2, challenges.ActiveChallenge(superman).Rank);
		Assert.Equal(completed ? 2 : 1, ProgressionManager.Instance.GetCompletedChallenges().Length);
	}

	[Fact]
	public void ALevelWithoutScoreStartsWithNoChallenge()
	{
		// Mandrake is chosen before Play, so the level starts without a current challenge.
		GameManager.Instance.CurrentLevel = GameManager.Instance.GetLevel(LevelName.Mandrake);
		Play(0.5f);
		Assert.Null(ChallengeManager.Instance.CurrentChallenge);
		Assert.True(GameManager.LevelStarted);
		Assert.Empty(errors);
	}

}
