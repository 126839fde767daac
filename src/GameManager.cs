/*
 * Persistent singleton that owns the level list, the current level and the scene-loading sequence.
 * It passes level start, pause, completion and failure on to the challenge, achievement, points,
 * audio, progression and GUI managers. Awake loads the chapter asset, builds the level and
 * score-level arrays, and picks the current level from the scene already open. StartLevel or
 * RestartLevel sets CurrentLevel and starts loadSceneSequence, a coroutine guarded by the static
 * IsLoading flag that swaps scenes behind a loading screen. OnLevelStart must run after a load so
 * the camera helpers have a camera, and ResumeLevel restores the time scale that PauseLevel saved.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameManager : SingletonMonoBehaviour<GameManager>
{
    /// <summary>
    /// PlayerPrefs key under which the dialog play mode is stored as its int enum value.
    /// </summary>
    private const string PlayerprefsDialogKey = "com.paladin.momo.dialog.type";

    /// <summary>
    /// Values are written to PlayerPrefs as ints, so their numbers must stay stable.
    /// </summary>
    public enum PlayDialogType { Automatic = 0, Tap = 1, Skip = 2 }

    /// <summary>
    /// Static so other scripts can check it without the instance; it stays true for the whole run
    /// of loadSceneSequence, and overlapping load requests are dropped while it is set.
    /// </summary>
    public static bool IsLoading;
    public GameObject LoadingScreen;
    Level _currentLevel;
    ScoreLevel _currentScoreLevel;
    Level[] _levels;
    ScoreLevel[] _scoreLevels;
    Chapter[] _chapters;

    public FidelityLevel Fidelity;
    string _currentScene;
    int _currentLevelIndex = 0;
    /// <summary>
    /// Time scale saved by PauseLevel and restored by ResumeLevel; it starts at zero, so calling
    /// ResumeLevel without an earlier PauseLevel stops time.
    /// </summary>
    float _timeScale = 0f;
    /// <summary>
    /// Cleared by StartLevel when a load begins and set again by OnLevelStart.
    /// </summary>
    public static bool LevelStarted = false;
    /// <summary>
    /// Cleared by OnLevelStart, set by SetLevelReadyToStart, and set to the inverse of
    /// showNextChallenge at each load request.
    /// </summary>
    public bool ReadyToStartLevel = true; // dialog is visible if false
    /// <summary>
    /// Keystrokes gathered by UpdateCheats; cleared after a match or after half a second without
    /// new input.
    /// </summary>
    string cheatString = string.Empty;

    /// <summary>
    /// Keeps its default of Automatic until loadSettings finds a stored value.
    /// </summary>
    private PlayDialogType dialogType;

    public Level CurrentLevel
    {
        get
        {
            return _currentLevel;
        }
        // Uses an exact type comparison, so a subclass of ScoreLevel is not treated as a score
        // level and leaves CurrentScoreLevel null.
        set
        {
            _currentLevel = value;
            if (value.GetType() == typeof(ScoreLevel))
            {
                _currentScoreLevel = value as ScoreLevel;
            }
            else
            {
                _currentScoreLevel = null;
            }
        }
    }

    public ScoreLevel CurrentScoreLevel
    {
        get
        {
            return _currentScoreLevel;
        }
    }

    public Level[] Levels
    {
        get
        {
            return _levels;
        }
    }

    public ScoreLevel[] ScoreLevels
    {
        get
        {
            return _scoreLevels;
        }
    }

    public Chapter[] Chapters
    {
        get
        {
            return _chapters;
        }
    }

    public string CurrentScene
    {
        get
        {
            return _currentScene;
        }
        set
        {
            _currentScene = value;
        }
    }

    public PlayDialogType playDialogType
    {
        get { return dialogType; }

        // Every assignment, including the one in loadSettings, is written straight back to
        // PlayerPrefs.
        set
        {
            dialogType = value;
            saveSettings();
        }
    }

    /// <summary>
    /// True while time runs; PauseLevel sets Time.timeScale to 0, which makes this false.
    /// </summary>
    public bool IsPlaying
    {
        get
        {
            return Time.timeScale > 0;
        }
    }


    /// <summary>
    /// Order matters here: settings and analytics start before the singleton base Awake, and the
    /// level arrays must exist before _findCurrentLevel reads _levels[0].
    /// </summary>
    void Awake()
    {
		loadSettings();
		FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY", false, false, false);
		DontDestroyOnLoad(gameObject);
        Debug.Log(string.Format("Momo Pinball v{0}", 1.1f), this);
        base.Awake();

        // Only one chapter is loaded from Resources, so Levels holds that chapter's levels in
        // their order, which StartNextLevel steps through.
        Chapter chap1 = (Chapter)Resources.Load("Chapters/Chapter 1", typeof(Chapter));

        _chapters = new Chapter[] { chap1 };

        _levels = chap1.Levels.ToArray();

        List<ScoreLevel> allScoreLevels = new List<ScoreLevel>();

        // Same exact-type test as the CurrentLevel setter; ScoreLevels keeps the chapter order.
        foreach (Level l in _levels)
        {
            if (l.GetType() == typeof(ScoreLevel))
            {
                allScoreLevels.Add(l as ScoreLevel);
            }
        }

        _scoreLevels = allScoreLevels.ToArray();

        _findCurrentLevel();
    }

    void Start()
    {
        SocialProvider.Init();
	
		string reviewDialogTitle = "Please rate this game";
		string reviewDialogMessage = "If you like Momonga, please take a moment to rate this game on the Play Store. It really helps us out!";
		
		EtceteraAndroid.askForReview(10, 72, 72, reviewDialogTitle, reviewDialogMessage, false);
    }

    void Update()
    {
    }

    void OnApplicationPause(bool pause)
    {
        
    }

    public void OnLevelStart()
    {
        // Caches the scene's main camera for EnableCamera and DisableCamera, which throw until
        // this has run once.
        mainCamera = Camera.main;

        // Only score levels reach the challenge manager, while the achievement manager is called
        // on every level type and gets null for non-score levels.
        if (CurrentScoreLevel != null)
            SingletonMonoBehaviour<ChallengeManager>.Instance.OnLevelStart(CurrentScoreLevel);
        SingletonMonoBehaviour<AchievementManager>.Instance.OnLevelStart(CurrentScoreLevel);
        SingletonMonoBehaviour<ProgressionManager>.Instance.SetBeenPlayed(CurrentLevel);

        LevelStarted = true;
        ReadyToStartLevel = false;
    }

    public void SetLevelReadyToStart()
    {
        ReadyToStartLevel = true;
    }

    void OnApplicationQuit()
    {
    }

    Camera mainCamera;
    public void EnableCamera()
    {
        mainCamera.enabled = true;
    }
    public void DisableCamera()
    {
        mainCamera.enabled = false;
    }

    /// <summary>
    /// Linear search by UniqueID that returns the first match, or logs an error and returns null.
    /// </summary>
    public Level GetLevel(LevelName uniqId)
    {
        foreach (Level l in _levels)
        {
            if (l.UniqueID == uniqId)
            {
                return l;
            }
        }
        Debug.LogError("Cannot find level with uniqueId: " + uniqId);
        return null;
    }

    public void StartLevel(Level l) { StartLevel(l, true); }
    /// <summary>
    /// Only StoryLevel passes showNextChallenge on; every other level type loads without the
    /// challenge screen.
    /// </summary>
    public void StartLevel(Level l, bool showNextChallenge)
    {
        Dictionary<string, string> logParams = new Dictionary<string, string>();

        CurrentLevel = l;

        // A score level with an active challenge adds the challenge rank to the analytics
        // parameters; any other level logs with an empty dictionary.
        if (l.GetType() == typeof(ScoreLevel))
        {
            Challenge activeChallenge = SingletonMonoBehaviour<ChallengeManager>.Instance.ActiveChallenge((ScoreLevel)l);
            if (activeChallenge != null)
            {
                logParams.Add("Challenge", activeChallenge.Rank.ToString());
            }
        }

        // Starts a timed event named after the scene; RestartLevel, CompletedLevel and FailedLevel
        // end it under the same scene name.
        FlurryAndroid.logEvent(l.Scene, logParams, true);

        LevelStarted = false;
        // Finds the index again by UniqueID, so StartNextLevel continues from this level even when
        // it was started from a menu.
        for (int i = 0; i < Levels.Length; i++)
        {
            if (Levels[i].UniqueID == l.UniqueID)
            {
                _currentLevelIndex = i;
                break;
            }
        }

        // Undoes any pause so that the loading coroutine's WaitForSeconds calls, which run on
        // scaled time, can finish.
        Time.timeScale = 1f;

        switch (l.LevelType)
        {
            case LevelType.Cutscene:
                LoadScene(l.Scene);
                break;
            case LevelType.StoryLevel:
                LoadScene(l.Scene, showNextChallenge);
                break;
            case LevelType.BonusLevel:
                LoadScene(l.Scene);
                break;
            default:
                LoadScene(l.Scene);
                break;
        }
    }



    public void LoadScene(string scene)
    {
        LoadScene(scene, false);
    }

    public void LoadScene(string scene, bool showNextChallenge)
    {
        // Each call starts a new coroutine, and the coroutine itself rejects overlapping calls
        // through IsLoading.
        StartCoroutine(loadSceneSequence(scene, showNextChallenge));

    }

    IEnumerator loadSceneSequence(string scene, bool showNextChallenge)
    {
        // A restart reloads the same scene in place and can keep the level music playing. Any
        // other load first goes to an intermediate scene and then adds the target scene on top.
        bool levelRestart = (scene == CurrentScene);

		ReadyToStartLevel = !showNextChallenge;
		
        if (!IsLoading)
        {
            IsLoading = true;
            // Recorded before loading, so a later request for this scene is treated as a restart.
            _currentScene = scene;

            // Only cameras that exist now are disabled; cameras in the scenes loaded next are left
            // alone.
            foreach (Camera cam in Camera.allCameras)
            {
                cam.enabled = false;
            }

            if (SingletonMonoBehaviour<MusicPlayer>.Instance)
            {
                // Music keeps playing only on a restart while level music is playing; any scene
                // change, or any other music type, stops it.
                if (!levelRestart || SingletonMonoBehaviour<MusicPlayer>.Instance.currentPlayingMusicType != MusicPlayer.MusicType.LevelMusic)
                {
                    SingletonMonoBehaviour<MusicPlayer>.Instance.StopMusic();
                }
            }

            SingletonMonoBehaviour<AudioManager>.Instance.StopAllSounds();

            // Spawned off to the side at x 2000 and kept alive across scene loads; it is destroyed
            // later in this sequence once the new scene is in place.
            GameObject loadingScreen = (GameObject)Instantiate(LoadingScreen, new Vector3(2000, 0, 0), Quaternion.identity);
            DontDestroyOnLoad(loadingScreen);

            float StartLoadTime = Time.realtimeSinceStartup;
            float MinLoadingTime = 1.0f;

            // Waits six frames so the loading screen is shown before the heavy work starts.
            for (int i = 0; i < 6; i++)
            {
                yield return new WaitForEndOfFrame();
            }

            if (!levelRestart)
            {
                UnloadLevelAssets();

                // Destroy takes effect at the end of the frame, so indexing UIRoot.list while
                // destroying still visits each root; the loading screen clone is skipped by its
                // instance name.
                for (int i = 0; i < UIRoot.list.Count; i++)
                {
                    if (UIRoot.list[i].name != "LoadingScreen(Clone)")
                    {
                        Destroy(UIRoot.list[i].gameObject);
                    }
                }

                yield return new WaitForEndOfFrame();

                // LoadLevel replaces the current scene with a light scene, either the challenge
                // screen or a plain loading scene, and the target scene is added to it further
                // down.
                if (showNextChallenge)
                {
                    Application.LoadLevel("NextChallengeGUI");
                }
                else
                {
                    Application.LoadLevel("LoadScene");
                }

                // Unloading starts after the scene switch, so assets used only by the old scene
                // can be released; the loop below waits for both the switch and the unload.
                AsyncOperation unloadASync = Resources.UnloadUnusedAssets();

                if (SingletonMonoBehaviour<NextChallengeController>.Instance && showNextChallenge)
                {
                    SingletonMonoBehaviour<NextChallengeController>.Instance.HideStartButton();
                }

                while (Application.isLoadingLevel || !unloadASync.isDone)
                {
                    yield return new WaitForEndOfFrame();
                }
            }
            else
            {
                // On low fidelity the plain loading scene replaces the old scene before the level
                // is reloaded.
                if (SingletonMonoBehaviour<GameManager>.Instance.Fidelity == FidelityLevel.Low)
                {
                    Application.LoadLevel("LoadScene");
                }
                yield return new WaitForSeconds(0.5f);

                // A non-additive load replaces the scene; its handle is kept in the public
                // levelLoadingAsync field.
                levelLoadingAsync = Application.LoadLevelAsync(scene);
                yield return levelLoadingAsync;

                // Music is reloaded only if the earlier step stopped it.
                if (SingletonMonoBehaviour<MusicPlayer>.Instance && !SingletonMonoBehaviour<MusicPlayer>.Instance.LocalPlayer.isPlaying)
                {
                    SingletonMonoBehaviour<MusicPlayer>.Instance.loadMusic();
                }

                if (showNextChallenge)
                {
                    // On a restart the challenge screen is added on top of the reloaded level.
                    AsyncOperation loadNextChallengeScene = Application.LoadLevelAdditiveAsync("NextChallengeGUI");
                    yield return loadNextChallengeScene;

                    if (SingletonMonoBehaviour<NextChallengeController>.Instance && showNextChallenge)
                    {
                        SingletonMonoBehaviour<NextChallengeController>.Instance.HideStartButton();
                    }
                }
            }

            // Enforces a one-second minimum. For example, with a start at 10.0 s and this point
            // reached at 10.4 s, it waits another 0.6 s.
            if (Time.realtimeSinceStartup < StartLoadTime + MinLoadingTime)
            {
                yield return new WaitForSeconds(StartLoadTime + MinLoadingTime - Time.realtimeSinceStartup);
            }

            // With the challenge screen, the loading screen plays its animation for 0.55 s and is
            // removed, the screen is shown, and 0.65 s pass before the level is added.
            if (showNextChallenge)
            {
                Animation loadingScreenAnim = loadingScreen.GetComponentInChildren<Animation>();
                loadingScreenAnim.Play();
                yield return new WaitForSeconds(0.55f);
                Destroy(loadingScreen);

                if (SingletonMonoBehaviour<NextChallengeController>.Instance)
                {
                    SingletonMonoBehaviour<NextChallengeController>.Instance.Show();
                }
                yield return new WaitForSeconds(0.65f);
            }

            if (!levelRestart)
            {
                // The target scene is added to the intermediate scene, so its objects load
                // alongside the challenge screen or the loading scene.
                levelLoadingAsync = Application.LoadLevelAdditiveAsync(scene);
                yield return levelLoadingAsync;

                if (SingletonMonoBehaviour<MusicPlayer>.Instance)
                {
                    SingletonMonoBehaviour<MusicPlayer>.Instance.loadMusic();
                }
            }

            if (SingletonMonoBehaviour<AudioManager>.Instance)
            {
                SingletonMonoBehaviour<AudioManager>.Instance.StartAmbient();
            }
            // Without the challenge screen, the overlay stays until the level and ambient sound
            // are loaded.
            if (!showNextChallenge)
            {
                Destroy(loadingScreen);
            }

            // Five more frames pass before the start button is shown.
            for (int i = 0; i < 5; i++)
            {
                yield return new WaitForEndOfFrame();

            }


            if (SingletonMonoBehaviour<NextChallengeController>.Instance)
            {
                SingletonMonoBehaviour<NextChallengeController>.Instance.ShowStartButton();
            }

            // Cleared only after the start button is shown, so any load requested before then is
            // logged and ignored.
            IsLoading = false;
        }
        else
        {
            Debug.Log("duplicate load level call");
        }
    }

    public void LoadLevelSelect()
    {
        LoadScene("LevelSelect");
    }

    public void LoadMain()
    {
        LoadScene("Main");
    }

    public void PauseLevel()
    {
        SingletonMonoBehaviour<ChallengeManager>.Instance.PauseChallenges();
        SingletonMonoBehaviour<AchievementManager>.Instance.OnPauseGame();
        SingletonMonoBehaviour<PointsManager>.Instance.PausePointsCounter();
        SingletonMonoBehaviour<AudioManager>.Instance.PauseSounds();
        // Saves the current scale so that ResumeLevel restores it instead of forcing 1.
        _timeScale = Time.timeScale;
        Time.timeScale = 0f;
    }

    public void ResumeLevel()
    {
        SingletonMonoBehaviour<ChallengeManager>.Instance.ResumeChallenges();
        SingletonMonoBehaviour<PointsManager>.Instance.ResumePointsCounter();
        SingletonMonoBehaviour<AudioManager>.Instance.ResumeSounds();
        Time.timeScale = _timeScale;
    }
    public void RestartLevel(bool showNextChallenge)
    {
        // Ends the running timed event before StartLevel opens a new one; because the scene equals
        // CurrentScene, loadSceneSequence takes the restart path.
        FlurryAndroid.endTimedEvent(_currentLevel.Scene);
        FlurryAndroid.logEvent("Restart");
        StartLevel(CurrentLevel, showNextChallenge);
    }
    public void StartNextLevel()
    {
        // Stops at the last entry of Levels instead of wrapping to the first.
        if (_currentLevelIndex != _levels.Length - 1)
        {
            _currentLevelIndex++;
            StartLevel(_levels[_currentLevelIndex]);
        }
        else
        {
            Debug.Log("Can't load next level. This is the last level of the world");
        }
    }

    public void CompletedLevel()
    {
        SingletonMonoBehaviour<PointsManager>.Instance.PausePointsCounter();
        SingletonMonoBehaviour<AudioManager>.Instance.StopAllSounds();

        SingletonMonoBehaviour<ProgressionManager>.Instance.DoUnlocksForLevel(SingletonMonoBehaviour<GameManager>.Instance.CurrentLevel);
        // The challenge manager evaluates the level here, before CompletedChallengeThisLevel is
        // read below to pick the analytics event, so these calls must stay in this order.
        SingletonMonoBehaviour<ChallengeManager>.Instance.OnLevelCompleted();

        FlurryAndroid.endTimedEvent(_currentLevel.Scene);

        if (SingletonMonoBehaviour<ChallengeManager>.Instance.CompletedChallengeThisLevel != null)
        {
            FlurryAndroid.logEvent("Victory and Challenge");

            // For this level, a completed LevelCompleteChallenge only writes a log line.
            if (CurrentLevel.UniqueID == LevelName.Hulk)
            {
                if (SingletonMonoBehaviour<ChallengeManager>.Instance.CompletedChallengeThisLevel is LevelCompleteChallenge)
                {
                    Debug.Log("Completed Episode 1");
                }
            }
        }
        else
        {
            FlurryAndroid.logEvent("Victory");
        }

        SingletonMonoBehaviour<AchievementManager>.Instance.OnLevelCompleted();
        SingletonMonoBehaviour<PointsManager>.Instance.ReportScore();

        SingletonMonoBehaviour<IngameGUIControllerNgui>.Instance.ShowCompletedLevel();
        SingletonMonoBehaviour<CameraFadeController>.Instance.Remove();

    }

    /// <summary>
    /// Follows the same steps as CompletedLevel but skips unlocks, achievements and score
    /// reporting.
    /// </summary>
    public void FailedLevel()
    {
        FlurryAndroid.endTimedEvent(_currentLevel.Scene);
        FlurryAndroid.logEvent("Failure");
        SingletonMonoBehaviour<PointsManager>.Instance.PausePointsCounter();
        SingletonMonoBehaviour<AudioManager>.Instance.StopAllSounds();

        SingletonMonoBehaviour<ChallengeManager>.Instance.OnLevelFailed();

        SingletonMonoBehaviour<IngameGUIControllerNgui>.Instance.ShowFailedLevel();
    }

    /// <summary>
    /// Falls back to the first level, so _levels needs at least one entry; a level whose Scene
    /// matches the open scene replaces it and sets the index.
    /// </summary>
    void _findCurrentLevel()
    {
        CurrentLevel = _levels[0];
        for (int i = 0; i < _levels.Length; i++)
        {
            Level l = _levels[i];
            if (l.Scene == Application.loadedLevelName)
            {
                CurrentLevel = l;
                _currentLevelIndex = i;
                break;
            }
        }
    }

    float cheatTimer = 0.0f;
    /// <summary>
    /// Typed cheats: each frame's input is appended to a buffer, every keystroke resets the
    /// half-second timer, and the buffer is cleared once the timer runs out.
    /// </summary>
    void UpdateCheats()
    {
        if (Application.isEditor && Input.GetKeyDown(KeyCode.B))
        {
            SingletonMonoBehaviour<GameManager>.Instance.CompletedLevel();
        }
        cheatString = cheatString + Input.inputString;
        if (cheatString != string.Empty)
        {
            if (Input.inputString != string.Empty)
            {
                cheatTimer = 0.0f;
            }

            // Sets lives to int.MaxValue on the inventory and, when it exists, on the Cyvitra
            // singleton.
            if (cheatString == "momo")
            {
                SingletonMonoBehaviour<InventoryManager>.Instance.SetLifeCount(int.MaxValue);

                if (SingletonMonoBehaviour<Cyvitra>.Instance)
                {
                    SingletonMonoBehaviour<Cyvitra>.Instance.SetLifeCount(int.MaxValue);
                }
                cheatString = string.Empty;
            }

            // Stops physics on every ball and switches it to idling before completing the level.
            if (cheatString == "win")
            {
                Object[] ballList = FindObjectsOfType(typeof(BallController));
                BallController[] balls = new BallController[ballList.Length];
                for (int i = 0; i < ballList.Length; i++)
                {
                    balls[i] = (BallController)ballList[i];

                    if (balls[i])
                    {
                        balls[i].DeactivatePhysics();
                        balls[i].ActivateIdling();
                    }
                }

                cheatString = string.Empty;
                CompletedLevel();
            }

            // Strips the trailing five letters and parses the rest as points; for example,
            // 1500score leaves 1500, which is added before the level is completed.
            if (cheatString.Contains("score"))
            {
                cheatString = cheatString.Remove(cheatString.Length - 5);

                int scoreHack = 0;
                if (int.TryParse(cheatString, out scoreHack))
                {
                    SingletonMonoBehaviour<PointsManager>.Instance.AddPoints(scoreHack);

                    CompletedLevel();
                }
            }

            if (cheatString == "r")
            {
                cheatString = string.Empty;
                RestartLevel(false);
            }

            cheatTimer += Time.deltaTime;
            if (cheatTimer > 0.5f)
            {
                cheatString = string.Empty;
                cheatTimer = 0.0f;
            }

        }

    }

    public AsyncOperation levelLoadingAsync;

    /// <summary>
    /// Runs only for scene changes, before the intermediate scene is loaded.
    /// </summary>
    void UnloadLevelAssets()
    {
        if (_currentScoreLevel != null)
        {
            _currentScoreLevel.UnloadChallengeAtlas();
        }

        if (SingletonMonoBehaviour<MusicPlayer>.Instance)
        {
            SingletonMonoBehaviour<MusicPlayer>.Instance.UnloadMusic();
        }

        //reset the playmaker fsms
        Object[] playmakerObjects = FindObjectsOfType(typeof(PlayMakerFSM));
        // Every action of every state is reset before the FSM component is destroyed.
        for (int i = 0; i < playmakerObjects.Length; i++)
        {
            PlayMakerFSM pm = (PlayMakerFSM)playmakerObjects[i];

            for (int j = 0; j < pm.FsmStates.Length; j++)
            {
                HutongGames.PlayMaker.FsmState state = pm.FsmStates[j];

                for (int a = 0; a < state.Actions.Length; a++)
                {
                    state.Actions[a].Reset();
                }
            }

            Destroy(playmakerObjects[i]);
        }


        // Cleared so that the reference does not outlive the scene being unloaded.
        LastContactedFlipper = null;
    }

	private void loadSettings()
	{
		// Nothing is read until a value has been saved, so dialogType stays Automatic; assigning
		// through the property writes the same value back.
		if (PlayerPrefs.HasKey(PlayerprefsDialogKey))
		{
			playDialogType = (PlayDialogType)PlayerPrefs.GetInt(PlayerprefsDialogKey, (int) PlayDialogType.Tap);	
		}
    }

	private void saveSettings()
    {
		PlayerPrefs.SetInt(PlayerprefsDialogKey, (int)playDialogType);
    }
	
    public Flipper LastContactedFlipper;
    public float LastContactedFlipperTime = 0;
	
    void LateUpdate()
    {
		// Axes are updated after every Update of the frame, so scripts that read them in Update
		// see values from the previous frame.
		if (GameInput.Instance != null)
     		GameInput.Instance.UpdateAxis();
    }
}
