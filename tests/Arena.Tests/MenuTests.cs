/*
 * Builds the leaderboards and credits screens by hand and drives them by clicks and toggles,
 * across simulated devices that share one server. Device resets the engine, loads the boot prefabs
 * and PellaLix, and may sign in. Open registers the leaderboards scene builder and loads it with
 * Superman as the current level. Rows reads the shown entries back as rank, name and score text,
 * and each test ends by checking that nothing logged an error.
 */
using System.Collections.Generic;
using Arena.Services;
using PlayerIOClient;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	/// <summary>
	/// Filled by the log callback each Device registers; it lives as long as the test instance, so
	/// an error from any device in a test counts.
	/// </summary>
	private readonly List<string> errors = new List<string>();
	private LeaderboardsController board;
	/// <summary>
	/// Kept so Rows can check that each shown row got an icon material of its own, not the prefab's
	/// instance.
	/// </summary>
	private Material rowMaterial;

	// A (re)started device: InitManagers' prefabs and PellaLix; Facebook holds the person (and friends, id then name).
	private void Device(bool signIn, string id, string name, params string[] friends)
	{
		Engine.Reset();
		Application.RegisterLogCallback(delegate(string text, string stack, LogType type)
		{
			// Warnings and plain logs are ignored; only errors and exceptions are recorded.
			if (type == LogType.Error || type == LogType.Exception)
			{
				errors.Add(text);
			}
		});
		FacebookCombo.SignInForHost(id, name);
		for (int i = 0; i < friends.Length; i += 2)
		{
			FacebookCombo.AddFriendForHost(friends[i], friends[i + 1]);
		}
		foreach (string prefab in new string[] { "GameManagers", "AchievementManager", "AnimationCurves" })
		{
			Object.Instantiate(Resources.Load("Managers/" + prefab));
		}
		new GameObject("PellaLix").AddComponent<PellaLix>();
		// With signIn false the person is known to Facebook but not authenticated, which lets a
		// test reach the connect prompt.
		if (signIn)
		{
			PellaLix.Instance.Services.GetService(Service.Facebook).Authenticate(delegate(bool ok, string message) { });
		}
		Run(0.2f);
	}

	private static void Post(int score)
	{
		// The result is not checked here; the 0.2 s that follows gives the post time to finish.
		PellaLix.Instance.Leaderboard.SetLeaderboardHighScore(1, LeaderboardType.PellaLix, "Superman", score, delegate(int id, bool ok, string message) { });
		Run(0.2f);
	}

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
	/// Each toggle is a radio button rooted at its group, so checking one unchecks its siblings,
	/// and a change calls the named method on the controller; board must already be set.
	/// </summary>
	private void Toggle(GameObject group, string name, string function, bool on)
	{
		UICheckbox box = Add<UICheckbox>(group, name);
		box.radioButtonRoot = group.transform;
		box.eventReceiver = board.gameObject;
		box.functionName = function;
		box.startsChecked = on;
	}

	// The "Leaderboards" scene: the controller's labels, buttons, scroll area, row prefab and two toggle groups.
	private void LeaderboardsScene()
	{
		GameObject root = new GameObject("Leaderboards");
		root.AddComponent<UIRoot>();
		board = root.AddComponent<LeaderboardsController>();
		board.StatusLabel = Add<UILabel>(root, "Status");
		board.ErrorLabel = Add<UILabel>(root, "Error");
		board.MessageLabel = Add<UILabel>(root, "Message");
		board.BlurryBackground = Add<UITexture>(root, "Background");
		board.FacebookConnectButton = Child(root, "btnConnect");
		board.ReloadButton = Child(root, "btnReload");
		board.LoadingIndicator = Child(root, "Loading");
		board.DragCamera = Add<UIDraggableCamera>(root, "DragCamera");
		UIViewport view = board.DragCamViewport = Add<UIViewport>(root, "Viewport");
		view.topLeft = Child(view.gameObject, "TopLeft").transform;
		view.bottomRight = Child(view.gameObject, "BottomRight").transform;
		// The viewport spans from its top-left child to a corner 400 to the right and 100 down.
		view.bottomRight.localPosition = new Vector3(400f, -100f, 0f);
		board.HighscoreRowParent = Child(root, "Rows").transform;
		// CanvasSize is the first child of the row parent, so the rows added after it start at
		// index 1.
		board.CanvasSize = Child(board.HighscoreRowParent.gameObject, "CanvasSize");
		board.RowHeight = 50f;
		board.RowSpacing = 10f;
		// These sizes fit the numbers asserted later: the third row at y = -(20 + 2 × (50 + 10)) =
		// -140, and a canvas of 20 + 3 × 50 + 2 × 10 + 20 = 210 for three rows.
		board.TopBottomMargin = 20f;
		UILeaderboardEntry row = new GameObject("HighscoreRow").AddComponent<UILeaderboardEntry>();
		row.gameObject.AddComponent<UIDragCamera>();
		row.rankLabel = Add<UILabel>(row.gameObject, "Rank");
		row.userNameLabel = Add<UILabel>(row.gameObject, "Name");
		row.scoreLabel = Add<UILabel>(row.gameObject, "Score");
		row.userIcon = Add<UITexture>(row.gameObject, "Icon");
		rowMaterial = new Material();
		row.userIcon.material = rowMaterial;
		board.RowPrefab = row.gameObject;
		GameObject service = Child(root, "Service");
		// Facebook and Global start checked, so the screen opens on the global Facebook board.
		Toggle(service, "chckFacebook", "OnServiceClicked", true);
		Toggle(service, "chckGamecenter", "OnServiceClicked", false);
		GameObject scope = Child(root, "Scope");
		Toggle(scope, "chckFriends", "OnUserScopeClicked", false);
		Toggle(scope, "chckGlobal", "OnUserScopeClicked", true);
	}

	// Level select's scores button: the chosen level becomes current and the screen loads.
	private void Open()
	{
		// Loading a scene named "Leaderboards" now runs LeaderboardsScene to build it.
		Engine.Scenes["Leaderboards"] = LeaderboardsScene;
		GameManager.Instance.CurrentLevel = GameManager.Instance.GetLevel(LevelName.Superman);
		GameManager.Instance.LoadScene("Leaderboards");
		// Two seconds of frames let the load and the first fetch finish.
		Run(2f);
	}

	private static void Click(string name)
	{
		// Finds the object by name and sends OnClick, as a tap on the widget would.
		GameObject.Find(name).SendMessage("OnClick");
		Run(0.2f);
	}

	private string[] Rows()
	{
		List<string> rows = new List<string>();
		foreach (Transform t in board.HighscoreRowParent)
		{
			UILeaderboardEntry e = t.GetComponent<UILeaderboardEntry>();
			if (e != null)
			{
				rows.Add(e.rankLabel.text + " " + e.userNameLabel.text + " " + e.scoreLabel.text);
				Assert.NotSame(rowMaterial, e.userIcon.material);
			}
		}
		return rows.ToArray();
	}

	[Fact]
	public void TheLeaderboardsScreenRanksScoresTogglesScopeAndGoesBack()
	{
		Device(true, "1", "Ann");
		Post(300);
		Device(true, "2", "Bob");
		Post(900);
		Device(true, "3", "Cid", "1", "Ann");
		Post(500);
		Open();
		Assert.Equal("Leaderboards", GameManager.Instance.CurrentScene);
		Assert.Equal("Facebook, Superman", board.StatusLabel.text);
		Assert.Equal(new string[] { "1: Bob 900", "2: Cid 500", "3: Ann 300" }, Rows());
		Assert.Equal(new Vector3(0f, -140f, 0f), board.HighscoreRowParent.GetChild(3).localPosition);
		Assert.Equal(210f, board.CanvasSize.transform.localScale.y);
		Click("chckFriends");
		// Friends scope keeps Cid and Ann and numbers them again from 1; Bob is not a friend.
		Assert.Equal(new string[] { "1: Cid 500", "2: Ann 300" }, Rows());
		Click("chckGlobal");
		Assert.Equal(3, Rows().Length);
		board.OnBackClicked();
		Run(3f);
		Assert.Equal("LevelSelect", GameManager.Instance.CurrentScene);
		Assert.False(GameManager.IsLoading);
		// Unity's overloaded == reports a destroyed object as null, so the screen was torn down
		// with its scene.
		Assert.True(board == null);
		Assert.Empty(errors);
	}

	[Fact]
	public void CreditsPlayTheirMusicScrollAndLeadBackToMain()
	{
		Device(false, "1", "Ann");
		new GameObject("Credits").AddComponent<Credits>();
		ScrollNames names = new GameObject("Names").AddComponent<ScrollNames>();
		// At 100 units a second, one second of frames moves the names about 100 up, as checked
		// below.
		names.ScrollSpeed = 100f;
		PandaCredits credits = new GameObject("PandaCredits").AddComponent<PandaCredits>();
		credits.gameObject.AddComponent<Animation>().clip = new AnimationClip { name = "Tour", length = 1f };
		credits.blinkSpots = new GameObject[] { new GameObject("Spot0"), new GameObject("Spot1") };
		// Spot0 stays at the origin and Spot1 sits at (3, 1, 0); the blinks below are checked
		// against these.
		credits.blinkSpots[1].transform.position = new Vector3(3f, 1f, 0f);
		credits.clips = new AnimationClip[] { new AnimationClip { name = "Wave", length = 1f } };
		credits.panda = new GameObject("Panda").AddComponent<Panda>();
		credits.panda.DissapearObjects = new GameObject[0];
		credits.panda.BlinkInCurve = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(1f, 0f));
		Animation pose = Add<Animation>(credits.panda.gameObject, "Body");
		pose.AddClip(credits.clips[0], "Wave");
		pose.gameObject.AddComponent<Renderer>();
		Run(1f);
		Assert.Equal("credits", MusicPlayer.Instance.LocalPlayer.clip.name);
		Assert.InRange(names.transform.position.y, 99f, 101f);
		// The first blink goes to Spot1 and starts the panda body's Wave clip.
		credits.BlinkToNextSpot();
		Assert.Equal(new Vector3(3f, 1f, 0f), credits.panda.transform.position);
		Assert.True(pose.IsPlaying("Wave"));
		Run(0.5f);
		// Half a second on, the credits object's own animation is expected to have stopped.
		Assert.False(credits.animation.isPlaying);
		// The second blink returns to Spot0 and plays the one-second Tour clip on the credits
		// object.
		credits.BlinkToNextSpot();
		Assert.Equal(Vector3.zero, credits.panda.transform.position);
		Assert.True(credits.animation.IsPlaying("Tour"));
		names.BackToMainMenu();
		Run(3f);
		Assert.Equal("Main", GameManager.Instance.CurrentScene);
		Assert.False(GameManager.IsLoading);
		Assert.True(names == null);
		Assert.Empty(errors);
	}

	[Fact]
	public void FriendsScopeWithoutFacebookAsksToConnectAndConnectingLoadsFriends()
	{
		Device(true, "1", "Ann");
		Post(300);
		// Cid lists Ann as a friend but is not signed in, and has posted nothing himself.
		Device(false, "3", "Cid", "1", "Ann");
		Open();
		Assert.Equal(new string[] { "1: Ann 300" }, Rows());
		Click("chckFriends");
		Assert.Empty(Rows());
		Assert.Equal("Login to Facebook, for friend's scores", board.MessageLabel.text);
		Assert.True(board.FacebookConnectButton.activeSelf);
		// Connecting signs in; the friends board then loads, lists Ann and hides the button.
		board.OnFacebookConnectClicked();
		Run(0.2f);
		Assert.Equal(new string[] { "1: Ann 300" }, Rows());
		Assert.False(board.FacebookConnectButton.activeSelf);
		Assert.Empty(errors);
	}

	[Fact]
	public void ScopeTogglesReuseTheCachedBoardAndReloadFetchesItAgain()
	{
		Device(true, "1", "Ann");
		Post(300);
		Open();
		// 800 is posted after the global board was fetched with 300 in it.
		Post(800);
		Click("chckFriends");
		// Friends scope had not been fetched yet, so its first load already sees 800.
		Assert.Equal(new string[] { "1: Ann 800" }, Rows());
		Click("chckGlobal");
		// Back on Global, the cached board still shows 300 until Reload fetches again.
		Assert.Equal(new string[] { "1: Ann 300" }, Rows());
		board.OnReloadButtonClicked();
		Run(0.2f);
		Assert.Equal(new string[] { "1: Ann 800" }, Rows());
		Assert.Empty(errors);
	}

	[Fact]
	public void AnEmptyBoardOrNoConnectionShowsAMessageAndOffersReload()
	{
		Device(true, "1", "Ann");
		Open();
		Assert.Empty(Rows());
		Assert.Equal("There are no scores on this leaderboard", board.MessageLabel.text);
		Assert.True(board.ReloadButton.activeSelf);
		// With no connection a reload shows a message, keeps Reload offered and hides the loading
		// indicator.
		Application.internetReachability = NetworkReachability.NotReachable;
		board.OnReloadButtonClicked();
		Run(0.2f);
		Assert.Equal("No internet connection", board.MessageLabel.text);
		Assert.True(board.ReloadButton.activeSelf);
		Assert.False(board.LoadingIndicator.activeSelf);
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Post(400);
		board.OnReloadButtonClicked();
		Run(0.2f);
		Assert.Equal(new string[] { "1: Ann 400" }, Rows());
		Assert.False(board.ReloadButton.activeSelf);
		Assert.Empty(errors);
	}
}
