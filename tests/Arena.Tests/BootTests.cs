/*
 * Builds the game's start-up objects by hand and checks what the start-up chain leaves behind.
 * Boot registers a log callback that collects error and exception texts into errors. It then
 * activates the caller's LoadGame, adds InitGame, the managers and PellaLix in that order, and
 * runs briefly. The tests check the managers and level table once Main is loaded, progress that
 * survives an engine reset, and the date window of a time-limited build. Only System.DateTime is
 * imported from System, so Object below still means UnityEngine.Object.
 */
using DateTime = System.DateTime;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class BootTests : GameTest
{
	/// <summary>
	/// Holds only the texts of Error and Exception logs; warnings and plain logs are dropped. A
	/// test that asserts this list is empty therefore fails on the first error logged during boot
	/// or play.
	/// </summary>
	private readonly List<string> errors = new List<string>();

	// The boot scene as the host builds it; InitManagers gets its prefabs before it wakes.
	private void Boot(LoadGame load)
	{
		Application.RegisterLogCallback(delegate(string text, string stack, LogType type)
		{
			if (type == LogType.Error || type == LogType.Exception)
			{
				errors.Add(text);
			}
		});
		// NewLoadGame hands LoadGame over inactive, so a test can set its fields, such as the date
		// window, before this activation wakes it.
		load.gameObject.SetActive(true);
		new GameObject("InitGame").AddComponent<InitGame>();
		InitManagers();
		new GameObject("PellaLix").AddComponent<PellaLix>();
		// A short run lets the new objects take their first frames before the caller inspects or
		// changes them.
		Run(0.1f);
	}

	private static LoadGame NewLoadGame()
	{
		GameObject go = new GameObject("LoadGame");
		go.SetActive(false);
		return go.AddComponent<LoadGame>();
	}

	[Fact]
	public void BootCreatesTheManagersOnceAndLoadsChapterOneAndMain()
	{
		Boot(NewLoadGame());
		// This second InitManagers call is deliberate: the Single assertions below expect it to
		// add no second copy of any manager.
		InitManagers();
		// Four seconds is the time the test allows for the load to reach the Main level.
		Run(4f);
		Assert.Equal("Main", Application.loadedLevelName);
		Assert.Single(Object.FindObjectsOfType(typeof(GameManager)));
		Assert.Single(Object.FindObjectsOfType(typeof(ChallengeManager)));
		Assert.Single(Object.FindObjectsOfType(typeof(AchievementManager)));
		Assert.Single(Object.FindObjectsOfType(typeof(AnimationCurves)));
		Assert.NotNull(PellaLix.Instance.Leaderboard);
		Level[] levels = GameManager.Instance.Levels;
		Assert.Equal(13, levels.Length);
		for (int i = 0; i < levels.Length; i++)
		{
			Assert.Equal((LevelName)i, levels[i].UniqueID);
			// There are thirteen levels, each at the index of its LevelName value, and only
			// indices 0 and 1 start unlocked. For example, i = 2 gives i > 1, so Locked must be
			// true.
			Assert.Equal(i > 1, levels[i].Locked);
		}
		// On a fresh save, the first score level's active challenge is its first one, of rank 1.
		Assert.Equal(1, ChallengeManager.Instance.ActiveChallenge(GameManager.Instance.ScoreLevels[0]).Rank);
		// A scene's phone settings keep the screen awake.
		new GameObject("PhoneSettings").AddComponent<ApplyiPhoneSettings>();
		Run(0.1f);
		Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
		Assert.Empty(errors);
	}

	[Fact]
	public void ProgressSavedInOneRunIsRestoredInTheNext()
	{
		Boot(NewLoadGame());
		ProgressionManager progress = ProgressionManager.Instance;
		progress.SaveScore(LevelName.Silversurfer, 15000f);
		progress.Unlock(LevelName.Batman);
		progress.setPlayedUnlockAnim(GameManager.Instance.GetLevel(LevelName.Batman));
		progress.SetBeenPlayed(GameManager.Instance.GetLevel(LevelName.Superman));
		ScoreLevel superman = ChallengeManager.Instance.GetLevel(LevelName.Superman);
		ChallengeManager.Instance.CompleteChallenge(ChallengeManager.Instance.ActiveChallenge(superman));
		GameManager.Instance.playDialogType = GameManager.PlayDialogType.Tap;
		MusicPlayer.Instance.Mute = true;
		AudioManager.Instance.Mute = true;

		// Everything checked after this reset has to come back from what the first run saved, not
		// from objects still in memory.
		Engine.Reset();
		Boot(NewLoadGame());
		GameManager game = GameManager.Instance;
		Assert.Equal(15000, ChallengeManager.Instance.GetLevel(LevelName.Silversurfer).Highscore);
		Assert.False(game.GetLevel(LevelName.Wolverine).Locked);
		// Batman was unlocked by hand before the reset, while Catwoman was never touched and stays
		// locked.
		Assert.False(game.GetLevel(LevelName.Batman).Locked);
		Assert.True(game.GetLevel(LevelName.Catwoman).Locked);
		Assert.True(game.GetLevel(LevelName.Batman).PlayedUnlockAnim);
		Assert.False(game.GetLevel(LevelName.Wolverine).PlayedUnlockAnim);
		Assert.True(game.GetLevel(LevelName.Superman).BeenPlayed);
		Assert.False(game.GetLevel(LevelName.Silversurfer).BeenPlayed);
		superman = ChallengeManager.Instance.GetLevel(LevelName.Superman);
		Assert.Equal(1, ChallengeManager.Instance.NumCompletedChallenges());
		// Completing Superman's rank-1 challenge leaves rank 2 active after the reload.
		Assert.Equal(2, ChallengeManager.Instance.ActiveChallenge(superman).Rank);
		Assert.Equal(GameManager.PlayDialogType.Tap, game.playDialogType);
		Assert.True(MusicPlayer.Instance.Mute);
		Assert.True(AudioManager.Instance.Mute);
		Assert.Empty(errors);
	}

	[Fact]
	public void ATimeLimitedBuildQuitsOutsideItsDateWindow()
	{
		// Taken before either boot, so the second window opens on the same day the check runs.
		DateTime now = DateTime.Now;
		LoadGame load = NewLoadGame();
		load.timeLimited = true;
		// This window is one whole calendar year that is already over. Booting falls outside it,
		// so the build should ask to quit and never load Main.
		load.startDay = 1;
		load.startMonth = 1;
		load.startYear = 2014;
		load.endDay = 31;
		load.endMonth = 12;
		load.endYear = 2014;
		Boot(load);
		Run(4f);
		Assert.True(Engine.QuitRequested);
		Assert.NotEqual("Main", Application.loadedLevelName);

		Engine.Reset();
		load = NewLoadGame();
		load.timeLimited = true;
		// This window opens today and runs to the end of next year. Now is inside it, so the load
		// goes on to Main.
		load.startDay = now.Day;
		load.startMonth = now.Month;
		load.startYear = now.Year;
		load.endDay = 31;
		load.endMonth = 12;
		load.endYear = now.Year + 1;
		Boot(load);
		Run(4f);
		Assert.False(Engine.QuitRequested);
		Assert.Equal("Main", Application.loadedLevelName);
	}
}
