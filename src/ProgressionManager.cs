/*
 * Persists player progress in PlayerPrefs as completed challenge ids and as arrays of 13 slots
 * indexed by the integer value of LevelName: saved scores, unlocked levels, whether a level's
 * unlock animation has played, and whether the level has been played. Start pushes saved scores
 * into the game manager's score levels and loads the three flag arrays onto the Level objects. It
 * then unlocks whatever levels those with a positive highscore lead to. The lock, unlock-animation
 * and been-played setters each update their array, mirror the flag onto the Level and write the
 * array back at once.
 */
using UnityEngine;
using System.Collections.Generic;

public class ProgressionManager : SingletonMonoBehaviour<ProgressionManager> {
    /// <summary>
    /// Fixed length of every stored array; LevelName values must be below 13 to index them.
    /// </summary>
    private const int levelCount = 13;

    private const string PlayerprefsChallengesKey = "challenges";
    private const string PlayerprefsScoresKey = "level{0}";
    private const string PlayerprefsUnlocksKey = "unlocks";
    private const string PlayerprefsPlayedUnlockAnim = "PlayedUnlockAnim";
    private const string PlayerprefsBeenPlayed = "BeenPlayed";
    private bool[] unlockedArray = new bool[levelCount];
    private bool[] PlayedUnlockAnimArray = new bool[levelCount];
    private bool[] BeenPlayedArray = new bool[levelCount];
    #region initalization
    void Start () {
        DontDestroyOnLoad(gameObject);

        Highscore[] scores = LoadScores();
        foreach (Highscore s in scores) {
            foreach (ScoreLevel l in GameManager.Instance.ScoreLevels) {
                // Saved slots are matched to score levels by index, and each match is applied with
                // UpdateProgress's second argument set to true.
                if (s.Level == (int)l.UniqueID) {
                    l.UpdateProgress((int)s.Score, true);
                }
            }
        }
        loadLocks();
        loadPlayedUnlockAnim();
        loadBeenPlayed();
        // Runs after loadLocks because DoUnlocksForLevel only unlocks levels already marked
        // Locked.
        UpdateUnlocks();
	}
    #endregion
    #region update
    void Update() {
        // Editor-only shortcut, Left Shift with Minus, that deletes every PlayerPrefs key, not
        // just these. The arrays in memory keep their values until the next load.
        if (Application.isEditor && 
            Input.GetKey(KeyCode.LeftShift) &&
            Input.GetKeyDown(KeyCode.Minus))
        {
            Debug.Log("clearing progress");
            PlayerPrefs.DeleteAll();
        }
    }
    #endregion
    #region challenges
    public int[] GetCompletedChallenges()
    {
        List<int> completedChallenges = new List<int>();
        completedChallenges.AddRange(PlayerPrefsX.GetIntArray(PlayerprefsChallengesKey));
        return completedChallenges.ToArray();
    }

    public void SaveChallenges(int[] completedChallenges)
    {
        PlayerPrefsX.SetIntArray(PlayerprefsChallengesKey, completedChallenges);
    }
    #endregion
    #region scores
    public void SaveScore(LevelName level, float score)
    {
        // Reads all 13 slots, defaulting missing ones to 0, changes one slot and writes the whole
        // array back.
        float[] scores = PlayerPrefsX.GetFloatArray(PlayerprefsScoresKey, 0, levelCount);
        scores[(int) level] = score;
        PlayerPrefsX.SetFloatArray(PlayerprefsScoresKey, scores);
    }

    public Highscore[] LoadScores()
    {
        float[] scores = PlayerPrefsX.GetFloatArray(PlayerprefsScoresKey, 0, levelCount);
        Highscore[] highscores = new Highscore[scores.Length];

        for (int i = 0; i < scores.Length; i++)
        {
            // The slot index becomes the Highscore's Level, so a slot for every level is returned
            // even when nothing was saved.
            highscores[i] = new Highscore(i, scores[i]);
        }

        return highscores;
    }
    #endregion
    #region locks
    public void Unlock(LevelName levelID)
    {
        unlockedArray[(int)levelID] = true;
        Level l = GameManager.Instance.GetLevel(levelID);
        if (l != null)
        {
            l.Locked = false;
        }
        // Written at once, so the change persists without waiting for any other save.
        saveLocks();
    }

    public void Lock(LevelName levelID)
    {
        unlockedArray[(int)levelID] = false;
        Level l = GameManager.Instance.GetLevel(levelID);
        if (l != null)
        {
            l.Locked = true;
        }
        saveLocks();
    }

    public void saveLocks()
    {
        PlayerPrefsX.SetBoolArray(PlayerprefsUnlocksKey, unlockedArray);
    }

    private void loadLocks()
    {
        unlockedArray = PlayerPrefsX.GetBoolArray(PlayerprefsUnlocksKey, false, levelCount);
        foreach (Level l in GameManager.Instance.Levels)
        {
            // The first level is always unlocked in memory; the stored array keeps that only after
            // the next saveLocks.
            if (l.IsFirstLevel)
            {
                unlockedArray[(int)l.UniqueID] = true;
            }
            l.Locked = !unlockedArray[(int)l.UniqueID];
        }
    }

    public void DoUnlocksForLevel(Level l)
    {
        foreach(Level unlock in l.Unlocks)
        {
            foreach (Level to in GameManager.Instance.Levels)
            {
                // Matching by UniqueID unlocks the game manager's own Level object. Skipping
                // levels that are already open avoids a redundant save.
                if (unlock.UniqueID == to.UniqueID && to.Locked)
                {
                    Unlock(to.UniqueID);
                }
            }
        }
    }
    #endregion

    #region playedunlockanim
    private void loadPlayedUnlockAnim()
    {
        PlayedUnlockAnimArray = PlayerPrefsX.GetBoolArray(PlayerprefsPlayedUnlockAnim, false, levelCount);
        foreach (Level l in GameManager.Instance.Levels)
        {
            if (l.IsFirstLevel)
            {
                // The first level is treated as having already shown its unlock animation.
                PlayedUnlockAnimArray[(int)l.UniqueID] = true;
            }
            l.PlayedUnlockAnim = PlayedUnlockAnimArray[(int)l.UniqueID];
        }
    }

    public void setPlayedUnlockAnim(Level l)
    {
        PlayedUnlockAnimArray[(int)l.UniqueID] = true;
        l.PlayedUnlockAnim = true;
        PlayerPrefsX.SetBoolArray(PlayerprefsPlayedUnlockAnim, PlayedUnlockAnimArray);
    }
    #endregion

    #region beenplayed
    private void loadBeenPlayed()
    {
        BeenPlayedArray = PlayerPrefsX.GetBoolArray(PlayerprefsBeenPlayed, false, levelCount);
        foreach (Level l in GameManager.Instance.Levels)
        {
            l.BeenPlayed = BeenPlayedArray[(int)l.UniqueID];
        }
    }

    public void SetBeenPlayed(Level l)
    {
        BeenPlayedArray[(int)l.UniqueID] = true;
        l.BeenPlayed = true;
        PlayerPrefsX.SetBoolArray(PlayerprefsBeenPlayed, BeenPlayedArray);
    }
    #endregion

    /**
     * Performs the unlocks for all levels that have a score other then 0
     **/
    public void UpdateUnlocks()
    {
        foreach(ScoreLevel l in GameManager.Instance.ScoreLevels)
        {
            // Any positive highscore counts as a finished level, so its unlocks are reapplied on
            // every start.
            if (l.Highscore > 0)
            {
                DoUnlocksForLevel(l);
            }
        }
    }
}

/*================================================================================
HIGHSCORE CLASS
================================================================================*/

public class Highscore {
    /// <summary>
    /// Both fields stay at -1 when the parameterless constructor is used.
    /// </summary>
    private int _level = -1;
    private float _score = -1;

    public Highscore()
    {
    }

    public Highscore(int level, float score)
	{
        _level = level;
        _score = score;
	}

	public int Level
	{
        get { return _level; }
        set { _level = value; }
	}
	
	public float Score
	{
        get { return _score; }
        set { _score = value; }
	}
}
