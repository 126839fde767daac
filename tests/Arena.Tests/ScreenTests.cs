/*
 * Drives the game's screens (level select, the challenge briefing, pause and the victory panel)
 * through the host engine from GameTest. The constructor loads the manager prefabs and fills
 * Engine.Scenes, so each scene name the game loads is built by one of the builder methods here.
 * Tests send NGUI messages such as OnPress, OnDrag and OnKey, advance time with Run, and then
 * check the singletons' state. LevelScene counts its own runs in levelBuilds, which lets the load
 * test see how many times a level was built.
 */
using UnityEngine;
using Xunit;

public class ScreenTests : GameTest
{
	/// <summary>
	/// Counts LevelScene runs, whether the engine called it for a scene load or a test called it
	/// directly; the load test expects 1, then 2 after the next level, then 3 after a restart.
	/// </summary>
	private int levelBuilds;

	public ScreenTests()
	{
		Object.Instantiate(Resources.Load("Managers/GameManagers"));
		Object.Instantiate(Resources.Load("Managers/AchievementManager"));
		Object.Instantiate(Resources.Load("Managers/AnimationCurves"));
		// Builders are keyed by scene name; both level names map to LevelScene, so superman and
		// silversurfer get the same layout.
		Engine.Scenes["LevelSelect"] = LevelSelectScene;
		Engine.Scenes["NextChallengeGUI"] = BriefingScene;
		Engine.Scenes["superman"] = LevelScene;
		Engine.Scenes["silversurfer"] = LevelScene;
		// Gives the freshly instantiated managers a tenth of a second of frames before any test
		// starts.
		Run(0.1f);
	}

	/// <summary>
	/// Creates a named object under parent, so controllers that look up children by name or
	/// position find it there.
	/// </summary>
	private static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}

	private static T Add<T>(GameObject parent, string name) where T : Component
	{
		return Child(parent, name).AddComponent<T>();
	}

	/// <summary>
	/// Five sprites named S0 to S4 under parent; the briefing panel takes three separate sets of
	/// them.
	/// </summary>
	private static UISprite[] Sprites(GameObject parent)
	{
		UISprite[] sprites = new UISprite[5];
		for (int i = 0; i < 5; i++)
		{
			sprites[i] = Add<UISprite>(parent, "S" + i);
		}
		return sprites;
	}

	// A level scene's managers and in-game GUI, as IngameGUIControllerNgui expects them.
	private void LevelScene()
	{
		levelBuilds++;
		GameObject level = new GameObject("Level");
		PointsManager points = level.AddComponent<PointsManager>();
		// The pling prefab is a TextMesh object that also carries PointsPling.
		points.PointsPlingPrefab = Add<TextMesh>(level, "PointsPling").gameObject;
		points.PointsPlingPrefab.AddComponent<PointsPling>();
		level.AddComponent<InventoryManager>();
		level.AddComponent<GameEventManager>();
		GameObject gui = new GameObject("GUI");
		gui.AddComponent<UIRoot>();
		Add<Camera>(gui, "Camera");
		HUDController hud = Add<HUDController>(gui, "HUD");
		hud.gameObject.AddComponent<UIPanel>();
		hud.PointsText = Add<UILabel>(hud.gameObject, "Points");
		hud.TimeText = Add<UILabel>(hud.gameObject, "Time");
		hud.BigRoundLabel = Add<UILabel>(hud.gameObject, "Round");
		hud.Slider = Child(hud.gameObject, "Slider");
		hud.ChallengeObject = Child(hud.gameObject, "Challenge");
		hud.ChallengeText = Add<UILabel>(hud.ChallengeObject, "Text");
		hud.ChallengeIcon = Add<UISprite>(hud.ChallengeObject, "Icon");
		hud.FlyTutorialObject = Add<Renderer>(hud.gameObject, "Fly").gameObject;
		// Empty arrays rather than null: this HUD has no break hearts and no flipper tutorial
		// objects.
		hud.BreakHearts = new GameObject[0];
		hud.FlipperTutorialObjects = new GameObject[0];
		PausePanelController pause = Add<PausePanelController>(gui, "Pause");
		pause.ButtonToSelect = Add<UISprite>(pause.gameObject, "btn_Resume").gameObject;
		DialogPanelController dialog = Add<DialogPanelController>(gui, "Dialog");
		// The portrait sits under a child "P" and the text under a child "S", and each has its own
		// BG sprite beneath it.
		dialog.characterPortrait = Add<UITexture>(Child(dialog.gameObject, "P"), "Portrait");
		dialog.portraitBackground = Add<UISprite>(dialog.characterPortrait.gameObject, "BG");
		dialog.dialogText = Add<UILabel>(Child(dialog.gameObject, "S"), "Text");
		dialog.dialogBackground = Add<UISprite>(dialog.dialogText.gameObject, "BG");
		Add<CutscenePanelController>(gui, "Cutscene");
		// The controller goes on the GUI root last, once every panel under it is in place.
		gui.AddComponent<IngameGUIControllerNgui>();
	}

	private static void BriefingScene()
	{
		GameObject root = new GameObject("NextChallengeGUI");
		root.AddComponent<UIRoot>();
		NextChallengeController next = Add<NextChallengeController>(root, "Panel");
		// This Animation on the panel itself holds the NextChallengeStartAppear clip from
		// resources; it is separate from the AppearAnim child set below.
		next.gameObject.AddComponent<Animation>().AddClip((AnimationClip)Resources.Load("Animations/NextChallengeStartAppear", typeof(AnimationClip)), "NextChallengeStartAppear");
		next.Root = root;
		next.StartBtn = Child(next.gameObject, "btn_Start");
		next.BlurryBackground = Add<UITexture>(next.gameObject, "BG");
		next.AppearAnim = Add<Animation>(next.gameObject, "Appear");
		next.LoadingLabel = Add<UILabel>(next.gameObject, "Loading");
		next.challengeBorderMat = new Material();
		next.ChallengeTitle = Add<UILabel>(next.gameObject, "Title");
		next.ChallengeText = Add<UILabel>(next.gameObject, "Text");
		next.ChallengeIcon = Add<UISprite>(next.gameObject, "Icon");
		next.newIcons = Sprites(next.gameObject);
		next.CompleteIcons = Sprites(next.gameObject);
		next.smallIcons = Sprites(next.gameObject);
	}

	// A level button prefab: the face (first child) holds the collider that takes touches.
	private static GameObject ButtonPrefab(string name)
	{
		GameObject root = new GameObject(name);
		UILevelButtonNgui button = root.AddComponent<UILevelButtonNgui>();
		GameObject face = Child(root, "Face");
		face.AddComponent<SphereCollider>();
		button.Button = face.AddComponent<UIButton>();
		face.AddComponent<LevelButtonClickHandler>().LevelButton = button;
		button.LevelName = Add<UILabel>(face, "Name");
		button.LevelThumb = Add<UITexture>(face, "Thumb");
		button.LockedOverlay = Add<UISprite>(face, "Overlay");
		button.LockSprite = Add<UISprite>(face, "Lock");
		button.NewSprite = Add<UISprite>(face, "New");
		button.UnlockAnimation = Add<Animation>(face, "Unlock");
		return root;
	}

	private static void LevelSelectScene()
	{
		GameObject root = new GameObject("LevelSelect");
		root.AddComponent<UIRoot>();
		LevelSelectController select = root.AddComponent<LevelSelectController>();
		// The three button kinds use the same structure and differ only in their root names.
		select.StoryLevelPrefab = ButtonPrefab("StoryButton");
		select.CutScenePrefab = ButtonPrefab("CutsceneButton");
		select.BonusLevelPrefab = ButtonPrefab("BonusButton");
		select.Carousel = Add<UICarousel>(root, "Carousel");
		select.PlayButton = Add<UIButtonKeysPaladin>(root, "btn_Play").gameObject;
		select.ScoresButton = Child(root, "btn_Scores");
		GameObject backdrop = Child(root, "Backdrop");
		// The backdrop is raised 100 units while ScrollingBG stays at its local origin; the drag
		// test checks that local y is still 0 after panning.
		backdrop.transform.position = new Vector3(0f, 100f, 0f);
		UICarouselScrollingBG background = Add<UICarouselScrollingBG>(backdrop, "ScrollingBG");
		background.transform.localPosition = Vector3.zero;
		background.Carousel = select.Carousel;
		background.width = 3000f;
	}

	private static GameObject Face(int index)
	{
		// Each carousel child is a button root from ButtonPrefab, and its first child is the face
		// that carries the collider and receives presses.
		return LevelSelectController.Instance.Carousel.transform.GetChild(index).GetChild(0).gameObject;
	}

	[Fact]
	public void LevelSelectMovesByDragAndKeyShowsLocksAndRemembersTheLevel()
	{
		GameManager.Instance.LoadLevelSelect();
		Run(2f);
		UICarousel carousel = LevelSelectController.Instance.Carousel;
		// After 2 s the carousel holds 13 buttons, one for each entry in GameManager.Levels.
		Assert.Equal(13, carousel.transform.childCount);
		for (int i = 0; i < 13; i++)
		{
			// Only indexes 0 and 1 are unlocked, so the lock shows from index 2 on.
			// GetComponentInChildren returns the Name label, which is the first label under the
			// face.
			Assert.Equal(i > 1, Face(i).transform.Find("Lock").gameObject.activeSelf);
			Assert.Equal(GameManager.Instance.Levels[i].Name, Face(i).GetComponentInChildren<UILabel>().text);
		}

		Face(0).SendMessage("OnPress", true);
		// The drag is 40% of one carousel slot to the left, converted from game units to screen
		// pixels by Screen.height / GameHeight; after release the test expects the carousel to
		// settle on index 1.
		Face(0).SendMessage("OnDrag", new Vector2(-0.4f * carousel.SnapSize * Screen.height / CameraAdjusterNGUI.GameHeight, 0f));
		Face(0).SendMessage("OnPress", false);
		Run(0.5f);
		Assert.Equal(1, carousel.SelectedIndex);
		// The current level follows the selection: index 1 is Superman.
		Assert.Equal(LevelName.Superman, GameManager.Instance.CurrentLevel.UniqueID);
		Assert.Same(Face(1), UICamera.selectedObject);
		// The background pans sideways in its own place, under its offset parent.
		Assert.Equal(0f, GameObject.Find("ScrollingBG").transform.localPosition.y);

		// Index 2 is locked, so the play button hides and CurrentLevel stays Superman instead of
		// taking the locked level.
		UICamera.selectedObject.SendMessage("OnKey", KeyCode.RightArrow);
		Run(0.5f);
		Assert.Equal(2, carousel.SelectedIndex);
		Assert.False(LevelSelectController.Instance.PlayButton.activeSelf);
		Assert.Equal(LevelName.Superman, GameManager.Instance.CurrentLevel.UniqueID);
		UICamera.selectedObject.SendMessage("OnKey", KeyCode.LeftArrow);
		Run(0.5f);
		Assert.Equal(1, carousel.SelectedIndex);
		Assert.True(LevelSelectController.Instance.PlayButton.activeSelf);
		// Down moves NGUI selection from the face to the play button.
		UICamera.selectedObject.SendMessage("OnKey", KeyCode.DownArrow);
		Assert.Same(LevelSelectController.Instance.PlayButton, UICamera.selectedObject);

		LevelSelectController.Instance.OnLevelSelectionBackClicked();
		Run(2f);
		Assert.Equal("Main", GameManager.Instance.CurrentScene);
		// Leaving for Main and reloading level select comes back to index 1, the remembered
		// selection.
		GameManager.Instance.LoadLevelSelect();
		Run(2f);
		Assert.Equal(1, LevelSelectController.Instance.Carousel.SelectedIndex);
	}

	[Fact]
	public void PlayNextAndRestartLoadTheLevelBehindLoadingScreenAndBriefing()
	{
		// The saved selection centres Superman on Face(1), and a press and release with no drag
		// counts as a click that starts it.
		PlayerPrefs.SetInt("selectedlevel", 1);
		GameManager.Instance.LoadLevelSelect();
		Run(2f);
		Face(1).SendMessage("OnPress", true);
		Face(1).SendMessage("OnPress", false);
		Run(0.1f);
		// The loading screen is up within 0.1 s. The briefing appears under it by 1.6 s, and by
		// 3.1 s the level is built once and the loading screen is gone.
		Assert.NotNull(GameObject.Find("LoadingScreen(Clone)"));
		Run(1.5f);
		NextChallengeController next = NextChallengeController.Instance;
		Assert.False(next.Hidden);
		Assert.Equal("Superman Finisher", next.ChallengeTitle.text);
		Run(1.5f);
		Assert.Equal(1, levelBuilds);
		Assert.Null(GameObject.Find("LoadingScreen(Clone)"));
		Assert.True(next.StartBtn.activeInHierarchy);
		Assert.False(GameManager.IsLoading);
		// The level is loaded but does not count as ready until Start is clicked on the briefing.
		Assert.False(GameManager.Instance.ReadyToStartLevel);
		next.OnStartBtnClicked();
		Run(0.1f);
		Assert.True(GameManager.Instance.ReadyToStartLevel);
		Assert.Null(NextChallengeController.Instance);

		// The next level loads silversurfer with a second build and shows its own briefing title.
		GameManager.Instance.StartNextLevel();
		Run(4f);
		Assert.Equal("silversurfer", GameManager.Instance.CurrentScene);
		Assert.Equal(2, levelBuilds);
		Assert.Equal("Silversurfer Finisher", NextChallengeController.Instance.ChallengeTitle.text);

		// A restart rebuilds the level but skips the briefing, so the level is ready at once.
		GameManager.Instance.RestartLevel(false);
		Run(2f);
		Assert.Equal(3, levelBuilds);
		Assert.Equal("silversurfer", Application.loadedLevelName);
		Assert.Null(NextChallengeController.Instance);
		Assert.True(GameManager.Instance.ReadyToStartLevel);
	}

	[Fact]
	public void PauseStopsChallengesTimerAndSoundsUntilResume()
	{
		GameManager.Instance.CurrentLevel = GameManager.Instance.GetLevel(LevelName.Superman);
		// Builds the level directly instead of loading it, with CurrentLevel set beforehand.
		LevelScene();
		Run(0.1f);
		GameManager.Instance.OnLevelStart();
		PointsManager points = PointsManager.Instance;
		points.StartPointsCounter();
		AudioClip loop = (AudioClip)Resources.Load("Audio/ambient", typeof(AudioClip));
		// The loop is registered with points as its owner, and IsPlaying checks the same clip and
		// owner pair.
		AudioManager.Instance.Play(loop, true, points);
		Run(1f);
		PausePanelController pause = PausePanelController.Instance;
		Assert.False(pause.ButtonToSelect.activeInHierarchy);

		IngameGUIControllerNgui.Instance.OnPauseClick();
		// Play time is read straight after pausing and must be unchanged after a further second.
		float played = points.PlayTime;
		Run(1f);
		Assert.True(ChallengeManager.Instance.ChallengesPaused);
		Assert.True(points.IsTimerPaused);
		Assert.Equal(played, points.PlayTime);
		Assert.False(AudioManager.Instance.IsPlaying(loop, points));
		Assert.True(pause.ButtonToSelect.activeInHierarchy);
		Assert.Same(pause.ButtonToSelect, UICamera.selectedObject);
		Assert.True(HUDController.Instance.Hidden);

		IngameGUIControllerNgui.Instance.OnResumeClick();
		Run(1f);
		Assert.False(ChallengeManager.Instance.ChallengesPaused);
		Assert.False(points.IsTimerPaused);
		// After resume the second of Run adds more than 0.9 s, so the timer is running again.
		Assert.True(points.PlayTime > played + 0.9f);
		Assert.True(AudioManager.Instance.IsPlaying(loop, points));
		Assert.False(pause.ButtonToSelect.activeInHierarchy);
		Assert.False(HUDController.Instance.Hidden);
	}

	[Fact]
	public void RiddlerVictoryCountsUpAndOkReturnsToLevelSelect()
	{
		GameManager.Instance.CurrentLevel = GameManager.Instance.GetLevel(LevelName.Riddler);
		LevelScene();
		Run(0.1f);
		// 20000 points plus 2000 distance end at a total of 30000; at 3 s the label is still
		// counting, somewhere between 1 and 29999.
		PointsManager.Instance.AddPoints(20000);
		PointsManager.Instance.TraveledDistance = 2000;
		IngameGUIControllerNgui.Instance.ShowCompletedLevel();
		PandaVictoryPanelController panel = SingletonMonoBehaviour<PandaVictoryPanelController>.Instance;
		Run(3f);
		Assert.InRange(int.Parse(panel.TotalScoreLabel.text), 1, 29999);
		Run(6f);
		Assert.Equal("30000", panel.TotalScoreLabel.text);
		// This total earns the first star only.
		Assert.True(panel.Star1.enabled);
		Assert.False(panel.Star2.enabled);
		// Level select does not exist until OK is clicked.
		Assert.Null(LevelSelectController.Instance);
		panel.OnOKClick();
		Run(2f);
		Assert.Equal("LevelSelect", GameManager.Instance.CurrentScene);
		Assert.NotNull(LevelSelectController.Instance);
	}
}
