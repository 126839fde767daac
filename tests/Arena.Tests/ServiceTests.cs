/*
 * Covers the boot-time services: social sign-in and achievements with their popup, the external
 * config read from PlayerIO BigDB, the leaderboard episode total, the music and sound managers,
 * and the title options menu. Boot builds the boot scene objects in order and records every error
 * or exception log in errors, which several tests expect to stay empty. Engine.Reset inside a test
 * stands for a device restart; the tests expect the stored config and the mute settings to survive
 * it.
 */
using System.Collections.Generic;
using Arena.Leaderboards;
using Arena.Services;
using PlayerIOClient;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.Impl;
using Xunit;

public class ServiceTests : GameTest
{
	/// <summary>
	/// Collects the text and stack of each Error or Exception log entry.
	/// </summary>
	private readonly List<string> errors = new List<string>();

	// The boot scene as the host builds it.
	private void Boot()
	{
		// Registered before any boot object exists, so errors raised while those objects start are
		// caught as well.
		Application.RegisterLogCallback(delegate(string text, string stack, LogType type)
		{
			if (type == LogType.Error || type == LogType.Exception)
			{
				errors.Add(text + stack);
			}
		});
		new GameObject("LoadGame").AddComponent<LoadGame>();
		new GameObject("InitGame").AddComponent<InitGame>();
		// InitManagers comes from GameTest and runs between InitGame and PellaLix; the three
		// seconds afterwards let the boot finish.
		InitManagers();
		new GameObject("PellaLix").AddComponent<PellaLix>();
		Run(3f);
	}

	private static T Add<T>(GameObject parent, string name) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go.AddComponent<T>();
	}

	// The level scene's in-game GUI with its achievement popup.
	private static AchievementPanelController LevelGui()
	{
		GameObject gui = new GameObject("GUI");
		Add<Camera>(gui, "Camera");
		Add<PausePanelController>(gui, "Pause");
		Add<CutscenePanelController>(gui, "Cutscene");
		DialogPanelController dialog = Add<DialogPanelController>(gui, "Dialog");
		dialog.characterPortrait = Add<UITexture>(dialog.gameObject, "Portrait");
		dialog.dialogText = Add<UILabel>(dialog.gameObject, "Text");
		// One sprite serves as both the portrait background and the dialog background.
		dialog.portraitBackground = dialog.dialogBackground = Add<UISprite>(dialog.gameObject, "BG");
		AchievementPanelController popup = Add<AchievementPanelController>(gui, "Achievement");
		popup.AchievementAnim = Add<Animation>(popup.gameObject, "Anim");
		// A half-second clip named In, added under that name so the popup's animation can play it.
		popup.AchievementAnim.clip = new AnimationClip { name = "In", length = 0.5f };
		popup.AchievementAnim.AddClip(popup.AchievementAnim.clip, "In");
		popup.Icon = Add<UITexture>(popup.gameObject, "Icon");
		popup.Name = Add<UILabel>(popup.gameObject, "Name");
		popup.AchievementSound = new AudioClip();
		gui.AddComponent<IngameGUIControllerNgui>();
		return popup;
	}

	/// <summary>
	/// The collider is on layer 8, the same layer TablePartsTests gives the ball.
	/// </summary>
	private static Collision MomoHit()
	{
		GameObject momo = new GameObject("Momo");
		momo.layer = 8;
		return new Collision(momo.AddComponent<SphereCollider>());
	}

	/// <summary>
	/// Returns -1 when id was never reported. The result is read right after the call, so the
	/// callback must already have run by then; otherwise -1 comes back.
	/// </summary>
	private static double Reported(string id)
	{
		double progress = -1;
		Social.LoadAchievements(delegate(IAchievement[] all)
		{
			foreach (IAchievement a in all)
			{
				progress = a.id == id ? a.percentCompleted : progress;
			}
		});
		return progress;
	}

	[Fact]
	public void TheUserSignsInAtBootAndATargetHitCompletesAnAchievementWithThePopup()
	{
		// Progress the platform kept from an earlier session.
		Social.localUser.Authenticate(null);
		// Progress is reported while signed in and the user is then signed out, so Boot has to
		// sign in again and load this earlier progress.
		Social.ReportProgress("hitman", 99, null);
		Social.ReportProgress("skillshot1", 100, null);
		((LocalUser)Social.localUser).SetAuthenticated(false);
		Boot();
		Assert.True(Social.localUser.authenticated);
		Dictionary<string, MomoAchievement> all = AchievementManager.Instance.MomoAchievements;
		Assert.Equal(99, all["hitman"].iachievement.percentCompleted);
		// warrior has an achievement object with its id even though it was never reported.
		Assert.Equal("warrior", all["warrior"].iachievement.id);
		GameManager.Instance.CurrentLevel = GameManager.Instance.GetLevel(LevelName.Superman);
		AchievementPanelController popup = LevelGui();
		Run(0.1f);
		Assert.True(popup.Hidden);
		Target target = new GameObject("Target").AddComponent<Target>();
		target.SendMessage("OnCollisionEnter", MomoHit());
		// One hit takes hitman from the stored 99 to 100, which shows the popup with its name,
		// animation and sound; the sound is played with a null owner.
		Assert.Equal(100, Reported("hitman"));
		Assert.False(popup.Hidden);
		Assert.Equal("hitman", popup.Name.text);
		Assert.True(popup.AchievementAnim.isPlaying);
		Assert.True(AudioManager.Instance.IsPlaying(popup.AchievementSound, null));
		Run(5f);
		Assert.True(popup.Hidden);
		// hitman is already complete, so a second hit does not show the popup again.
		target.SendMessage("OnCollisionEnter", MomoHit());
		Assert.True(popup.Hidden);
		Assert.Empty(errors);
	}

	[Fact]
	public void ProgressBelowCompletionWaitsForAPauseAndNothingCountsSignedOut()
	{
		Object.Instantiate(Resources.Load("Managers/AchievementManager"));
		AchievementManager manager = AchievementManager.Instance;
		MomoAchievement warrior = manager.MomoAchievements["warrior"];
		// With the social provider not initialised, the owl kill leaves warrior without an
		// achievement object.
		manager.OnOwlSlain();
		Assert.Null(warrior.iachievement);
		SocialProvider.Init();
		manager.OnOwlSlain();
		Assert.True(warrior.iachievement.percentCompleted > 0);
		// Progress below completion is held locally (not reported, so -1) until the game pauses.
		Assert.Equal(-1, Reported("warrior"));
		manager.OnPauseGame();
		Assert.Equal(warrior.iachievement.percentCompleted, Reported("warrior"));
	}

	// A restart of the device: the boot scene wakes and its config is read.
	private object Config(string key, bool online)
	{
		Engine.Reset();
		// The reachability setting decides whether the boot can reach the server for the config.
		Application.internetReachability = online ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
		Boot();
		object value;
		// TryGetValue leaves value null when the key is absent.
		PellaLix.Instance.ExternalConfig.Data.TryGetValue(key, out value);
		return value;
	}

	[Fact]
	public void TheBootLoadsTheConfigFromTheServerAndAnOfflineBootKeepsIt()
	{
		// The admin client stores FreeLevels = 3 in the ExternalConfig object; after
		// BigDB.ResetAll the server has nothing, yet the offline boot still returns 3 from the
		// stored copy.
		new Client("admin").BigDB.CreateObject("PlayerObjects", "ExternalConfig", new DatabaseObject().Set("FreeLevels", 3), null, null);
		Assert.Equal(3, Config("FreeLevels", true));
		BigDB.ResetAll();
		Assert.Equal(3, Config("FreeLevels", false));
		Assert.Empty(errors);
	}

	[Fact]
	public void AMissingOrEmptyServerConfigLeavesTheStoredCopy()
	{
		// With no server object, Mode is null and nothing logs an error.
		Assert.Null(Config("Mode", true));
		Assert.Empty(errors);
		new Client("admin").BigDB.CreateObject("PlayerObjects", "ExternalConfig", new DatabaseObject().Set("Mode", "arena"), null, null);
		Assert.Equal("arena", Config("Mode", true));
		BigDB.ResetAll();
		new Client("admin").BigDB.CreateObject("PlayerObjects", "ExternalConfig", new DatabaseObject(), null, null);
		// An empty server object gives no Mode on an online boot, yet the offline boot after it
		// still finds arena, so the empty object did not replace the stored copy.
		Assert.Null(Config("Mode", true));
		Assert.Equal("arena", Config("Mode", false));
	}

	[Fact]
	public void TheEpisodeOneTotalSumsTheSavedBestsWithTheLevelJustPlayed()
	{
		// Signs in a host Facebook user before booting so the Facebook service can authenticate.
		FacebookCombo.SignInForHost("1", "Ann");
		Boot();
		PellaLix.Instance.Services.GetService(Service.Facebook).Authenticate(delegate(bool ok, string message) { });
		// Superman's saved best is 500; Magneto is then played for 300, so the EpisodeOne total is
		// 500 + 300 = 800.
		ChallengeManager.Instance.GetLevel(LevelName.Superman).UpdateProgress(500, false);
		GameManager.Instance.CurrentLevel = GameManager.Instance.GetLevel(LevelName.Magneto);
		PointsManager points = new GameObject("PointsManager").AddComponent<PointsManager>();
		points.PointsPlingPrefab = Add<TextMesh>(points.gameObject, "Pling").gameObject;
		points.PointsPlingPrefab.AddComponent<PointsPling>();
		Run(0.1f);
		points.AddPoints(300);
		points.ReportScore();
		ScoreHolder[] rows = null;
		// rows is read directly after the call, so the callback must already have filled it.
		PellaLix.Instance.Leaderboard.GetScoreData(0, new GetScoreParameters(LeaderboardType.PellaLix, "EpisodeOne"), delegate(int id, ScoreHolder[] scores, string message) { rows = scores; });
		Assert.Equal(800, rows[0].Score.NumaricScore);
		Assert.Empty(errors);
	}

	[Fact]
	public void MusicAndAmbienceFollowTheGameAndMuteStopsThem()
	{
		Boot();
		MusicPlayer music = MusicPlayer.Instance;
		// The menu track plays after boot, and starting Superman switches to the level track.
		Assert.Equal("menu", music.LocalPlayer.clip.name);
		GameManager.Instance.StartLevel(GameManager.Instance.GetLevel(LevelName.Superman), false);
		Run(3f);
		Assert.Equal(MusicPlayer.MusicType.LevelMusic, music.currentPlayingMusicType);
		Assert.Equal("level", music.LocalPlayer.clip.name);
		// A music player that a scene brings along goes, and the kept one plays on.
		GameObject copy = new GameObject("SceneMusic");
		copy.AddComponent<MusicPlayer>();
		Run(0.1f);
		// Within 0.1 s the second player is destroyed; the comparison uses Unity's
		// destroyed-object equality with null.
		Assert.True(copy == null);
		Assert.Same(music, MusicPlayer.Instance);
		Assert.Equal("level", music.LocalPlayer.clip.name);
		AudioManager sound = AudioManager.Instance;
		AudioClip ambient = (AudioClip)Resources.Load("Audio/ambient");
		// While the level runs, the ambient loop is played by AudioManager with itself as owner,
		// and winning music stops it.
		Assert.True(sound.IsPlaying(ambient, sound));
		music.PlayWinning();
		Assert.Equal("winning", music.LocalPlayer.clip.name);
		Assert.False(sound.IsPlaying(ambient, sound));
		music.loadMusic(MusicPlayer.MusicType.Credits);
		Assert.Equal("credits", music.LocalPlayer.clip.name);
		// loadMusic swaps the clip but leaves the music type at Winning.
		Assert.Equal(MusicPlayer.MusicType.Winning, music.currentPlayingMusicType);
		music.Mute = true;
		// Muting clears the clip; unmuting plays the credits track again.
		Assert.Null(music.LocalPlayer.clip);
		music.Mute = false;
		Assert.True(music.LocalPlayer.isPlaying);
		Assert.Equal("credits", music.LocalPlayer.clip.name);
		Assert.Empty(errors);
	}

	[Fact]
	public void TheEffectsPoolPlaysPausesResumesStopsAndMutes()
	{
		Object.Instantiate(Resources.Load("Managers/GameManagers"));
		Run(0.1f);
		AudioManager sound = AudioManager.Instance;
		AudioClip loop = new AudioClip();
		Object[] by = new Object[9];
		for (int i = 0; i < 9; i++)
		{
			by[i] = new GameObject("S" + i);
			// The pool holds eight sounds, so the ninth Play returns null.
			Assert.Equal(i < 8, sound.Play(loop, true, by[i]) != null);
		}
		Assert.True(sound.Pause(loop, by[0]));
		Assert.False(sound.IsPlaying(loop, by[0]));
		// A paused sound still takes its slot.
		Assert.Null(sound.Play(loop, true, by[8]));
		Assert.True(sound.Resume(loop, by[0]));
		Assert.True(sound.IsPlaying(loop, by[0]));
		// Stop frees the slot, and a second Stop for the same owner finds nothing and returns
		// false.
		Assert.True(sound.Stop(by[1]));
		Assert.False(sound.Stop(by[1]));
		Assert.NotNull(sound.Play(loop, true, by[8]));
		sound.Mute = true;
		Assert.False(sound.IsPlaying(loop, by[0]));
		// While muted, nothing reports as playing and Play returns null.
		Assert.Null(sound.Play(loop, true, by[0]));
	}

	// The title screen with its options menu, the music and sound toggles in it.
	private static StartScreenController TitleScreen()
	{
		Object.Instantiate(Resources.Load("Managers/GameManagers"));
		StartScreenController screen = new GameObject("StartScreen").AddComponent<StartScreenController>();
		GameObject menu = new GameObject("Options");
		UISlideoutToggle options = menu.AddComponent<UISlideoutToggle>();
		options.Background = Add<UISprite>(menu, "Background");
		options.outAnimation = new AnimationClip { name = "Out", length = 0.3f };
		options.inAnimation = new AnimationClip { name = "In", length = 0.3f };
		options.openSpriteName = "open";
		screen.MusicToggle = Add<UIToggle>(menu, "Music");
		screen.SoundToggle = Add<UIToggleWithMessage>(menu, "Sound");
		// Each toggle's sprite state 0 is "on" and state 1 is "off".
		foreach (UIToggle t in new UIToggle[] { screen.MusicToggle, screen.SoundToggle })
		{
			t.Target = Add<UISprite>(t.gameObject, "Icon");
			t.ButtonSprites = new ButtonSprite[] { new ButtonSprite { UnpressedName = "on" }, new ButtonSprite { UnpressedName = "off" } };
		}
		options.slideoutObjects = new GameObject[] { screen.MusicToggle.gameObject, screen.SoundToggle.gameObject };
		return screen;
	}

	// A click as NGUI delivers it: press and release on the toggle, then its button message to the screen.
	private static void Click(UIToggle toggle, string message)
	{
		toggle.SendMessage("OnPress", true);
		toggle.SendMessage("OnPress", false);
		StartScreenController.Instance.SendMessage(message);
	}

	[Fact]
	public void TheMenuTogglesSlideOutAndSwitchMusicAndSoundMute()
	{
		StartScreenController screen = TitleScreen();
		UISlideoutToggle options = (UISlideoutToggle)Object.FindObjectOfType(typeof(UISlideoutToggle));
		int toggled = 0;
		// Counts each firing of the slideout's Toggle event.
		options.Toggle += delegate { toggled++; };
		Run(0.1f);
		// A press and release opens the menu: after a second, Toggle has fired once, the
		// background shows "open" and the toggles are active.
		options.SendMessage("OnPress", true);
		options.SendMessage("OnPress", false);
		Run(1f);
		Assert.Equal(1, toggled);
		Assert.Equal("open", options.Background.spriteName);
		Assert.True(screen.SoundToggle.gameObject.activeSelf);
		GameObject popUp = new GameObject("PopUp");
		// The popup prefab fades from alpha 1 to 0 and has a label and background; the sound
		// toggle shows the message that matches its new state.
		popUp.AddComponent<UIPopUp>().alphaAnimation = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(1f, 0f));
		Add<UILabel>(popUp, "Text");
		Add<UISprite>(popUp, "BG");
		UIToggleWithMessage soundToggle = (UIToggleWithMessage)screen.SoundToggle;
		soundToggle.PopUpPrefab = popUp;
		soundToggle.Messages = new string[] { "Sound on", "Sound off" };
		Click(screen.MusicToggle, "OnMusicClicked");
		Click(screen.SoundToggle, "OnSoundClicked");
		Assert.True(MusicPlayer.Instance.Mute);
		Assert.True(AudioManager.Instance.Mute);
		Run(0.1f);
		Assert.Contains(Object.FindObjectsOfType<UILabel>(), delegate(UILabel l) { return l.text == "Sound off"; });
		// This time only the press is sent, and a second later the toggles are hidden again.
		options.SendMessage("OnPress", true);
		Run(1f);
		Assert.False(screen.SoundToggle.gameObject.activeSelf);

		// After a restart the toggles show the kept state, and a click switches it back.
		Engine.Reset();
		screen = TitleScreen();
		Run(0.1f);
		Assert.True(MusicPlayer.Instance.Mute);
		// A toggleValue of 1 selects the "off" sprite, matching the kept mute state.
		Assert.Equal(1, screen.MusicToggle.toggleValue);
		Assert.Equal(1, screen.SoundToggle.toggleValue);
		Click(screen.MusicToggle, "OnMusicClicked");
		Assert.False(MusicPlayer.Instance.Mute);
	}
}
