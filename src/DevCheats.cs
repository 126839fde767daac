/*
 * Developer tools that rewrite saved progress for one chosen level or for all levels. The
 * SelectLevel methods set the target level, and the lock, unlock, star and medal methods act on it
 * through GameManager, ProgressionManager and ChallengeManager. The star and medal setters only
 * touch levels whose LevelType is StoryLevel, which they cast to ScoreLevel. None of these methods
 * is called from within this class.
 */
using UnityEngine;
using System;

public class DevCheats : MonoBehaviour {
	
	/// <summary>
	/// The level that Lock, Unlock and the Set methods act on. It starts at Superman and changes
	/// only through the SelectLevel methods and, briefly, inside LockAll.
	/// </summary>
	private LevelName SelectedLevel = LevelName.Superman;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	/// <summary>
	/// Wipes every PlayerPrefs key, then resets stars and medals for each level. SelectedLevel
	/// serves as the loop variable because Set0Star and Set0Medal read it, and it is restored
	/// afterwards.
	/// </summary>
	void LockAll() {
        Debug.Log("lockAll");

        // Deletes all stored preferences, not only level progress.
        PlayerPrefs.DeleteAll();
		LevelName previousLevel = SelectedLevel;
		
        foreach (Level l in GameManager.Instance.Levels) {
			SelectedLevel = l.UniqueID;
			Set0Star();
			Set0Medal();
		}
		SelectedLevel = previousLevel;
	}
	
	void UnlockAll() {
		Debug.Log("Unlock All");
        // Walks every value of the LevelName enum rather than only the levels in
        // GameManager.Levels, then saves the locks once at the end.
        foreach (LevelName levelName in Enum.GetValues(typeof(LevelName))) {
			ProgressionManager.Instance.Unlock(levelName);
		}
        ProgressionManager.Instance.saveLocks();
	}
	
	/// <summary>
	/// Treats the selected level as the progression frontier. Levels whose enum value is below
	/// SelectedLevel are unlocked, and the selected one and every later one are locked, so the
	/// result depends on the numeric order of LevelName.
	/// </summary>
	void Lock() {
		foreach (Level l in GameManager.Instance.Levels) {
			if ((int)l.UniqueID < (int)SelectedLevel) {				
				ProgressionManager.Instance.Unlock(l.UniqueID);
			} else {
				ProgressionManager.Instance.Lock(l.UniqueID);
			}
		}
	}
	
	/// <summary>
	/// Unlocks only the selected level and leaves every other level as it is.
	/// </summary>
	void Unlock() {
		foreach (Level l in GameManager.Instance.Levels) {
			if (l.UniqueID == SelectedLevel) {				
				ProgressionManager.Instance.Unlock(l.UniqueID);
			}
		}
	}
	
	void SelectLevel1() {
		SelectedLevel = LevelName.Superman;
	}
	
	void SelectLevel2() {
		SelectedLevel = LevelName.Silversurfer;
	}
	
	void SelectLevel3() {
		SelectedLevel = LevelName.Wolverine;
	}
	
	void SelectLevel4() {
		SelectedLevel = LevelName.Batman;
	}

	void SelectLevel5() {
		SelectedLevel = LevelName.Catwoman;
	}

    void SelectLevel6() {
		SelectedLevel = LevelName.Ironman;
	}

	void SelectLevel7() {
		SelectedLevel = LevelName.Aquaman;
	}

	void SelectLevel8() {
		SelectedLevel = LevelName.Greenlantern;
	}
	
	void SelectLevel9() {
		SelectedLevel = LevelName.Hulk;
	}
	
	void SelectLevel10() {
		SelectedLevel = LevelName.Riddler;
	}
	
	void Set0Star() {
		Level l = GameManager.Instance.GetLevel(SelectedLevel);
		// Levels that are not story levels are left unchanged.
		if (l.LevelType == LevelType.StoryLevel) {			
			((ScoreLevel)l).UpdateProgress(0,true);
		}
	}
	
	/// <summary>
	/// Reports the one-star score requirement as the level's score; Set2Star and Set3Star do the
	/// same with their own thresholds.
	/// </summary>
	void Set1Star() {
		Level l = GameManager.Instance.GetLevel(SelectedLevel);
		if (l.LevelType == LevelType.StoryLevel) {			
			ScoreLevel scoreLevel = ((ScoreLevel)l);
			scoreLevel.UpdateProgress(scoreLevel.OneStarScoreRequirement,true);
		}
	}
	
	void Set2Star() {
		Level l = GameManager.Instance.GetLevel(SelectedLevel);
		if (l.LevelType == LevelType.StoryLevel) {			
			ScoreLevel scoreLevel = ((ScoreLevel)l);
			scoreLevel.UpdateProgress(scoreLevel.TwoStarScoreRequirement,true);
		}
	}
	
	void Set3Star() {
		Level l = GameManager.Instance.GetLevel(SelectedLevel);
		if (l.LevelType == LevelType.StoryLevel) {			
			ScoreLevel scoreLevel = ((ScoreLevel)l);
			scoreLevel.UpdateProgress(scoreLevel.ThreeStarScoreRequirement,true);
		}
	}
	
	
	/// <summary>
	/// Clears every challenge of the level. Set1Medal to Set5Medal begin with the same reset, so
	/// medals completed earlier do not carry over.
	/// </summary>
	void Set0Medal() {
		Level l = GameManager.Instance.GetLevel(SelectedLevel);
		if (l.LevelType == LevelType.StoryLevel) {			
			ScoreLevel scoreLevel = ((ScoreLevel)l);
			
			var challenges = ChallengeManager.Instance.GetChallenges(scoreLevel);
            foreach (Challenge c in challenges)
            {
                c.Completed = false;
            }
		}
	}
	
	void Set1Medal() {
		Level l = GameManager.Instance.GetLevel(SelectedLevel);
		if (l.LevelType == LevelType.StoryLevel) {			
			ScoreLevel scoreLevel = ((ScoreLevel)l);
			
			var challenges = ChallengeManager.Instance.GetChallenges(scoreLevel);
            foreach (Challenge c in challenges)
            {
                c.Completed = false;
            }
			
            // Challenges are fetched by number starting at 1; Set2Medal to Set5Medal go on to
            // complete 2, 3, 4 and 5 in turn.
            Challenge challenge = ChallengeManager.Instance.GetChallenge(1, scoreLevel);
            ChallengeManager.Instance.CompleteChallenge( challenge );
		}		
	}
	
	void Set2Medal() {
		Level l = GameManager.Instance.GetLevel(SelectedLevel);
		if (l.LevelType == LevelType.StoryLevel) {			
			ScoreLevel scoreLevel = ((ScoreLevel)l);
			
			var challenges = ChallengeManager.Instance.GetChallenges(scoreLevel);
            foreach (Challenge c in challenges)
            {
                c.Completed = false;
            }
			
            Challenge challenge = ChallengeManager.Instance.GetChallenge(1, scoreLevel);
            ChallengeManager.Instance.CompleteChallenge( challenge );
            
            challenge = ChallengeManager.Instance.GetChallenge( 2, scoreLevel );
            ChallengeManager.Instance.CompleteChallenge( challenge );          
		}		
	}
	
	void Set3Medal() {
		Level l = GameManager.Instance.GetLevel(SelectedLevel);
		if (l.LevelType == LevelType.StoryLevel) {			
			ScoreLevel scoreLevel = ((ScoreLevel)l);
			
			var challenges = ChallengeManager.Instance.GetChallenges(scoreLevel);
            foreach (Challenge c in challenges)
            {
                c.Completed = false;
            }
			
            Challenge challenge = ChallengeManager.Instance.GetChallenge( 1, scoreLevel );
            ChallengeManager.Instance.CompleteChallenge( challenge );
            
            challenge = ChallengeManager.Instance.GetChallenge( 2, scoreLevel );
            ChallengeManager.Instance.CompleteChallenge( challenge );          
            
            challenge = ChallengeManager.Instance.GetChallenge( 3, scoreLevel );
            ChallengeManager.Instance.CompleteChallenge( challenge );
		}		
	}
	
	void Set4Medal() {
		Level l = GameManager.Instance.GetLevel(SelectedLevel);
		if (l.LevelType == LevelType.StoryLevel) {			
			ScoreLevel scoreLevel = ((ScoreLevel)l);
			
			var challenges = ChallengeManager.Instance.GetChallenges(scoreLevel);
            foreach (Challenge c in challenges)
            {
                c.Completed = false;
            }
			
            Challenge challenge = ChallengeManager.Instance.GetChallenge( 1, scoreLevel );
            ChallengeManager.Instance.CompleteChallenge( challenge );
            
            challenge = ChallengeManager.Instance.GetChallenge( 2, scoreLevel );
            ChallengeManager.Instance.CompleteChallenge( challenge );          
            
            challenge = ChallengeManager.Instance.GetChallenge( 3, scoreLevel );
            ChallengeManager.Instance.CompleteChallenge( challenge );
            
            challenge = ChallengeManager.Instance.GetChallenge( 4, scoreLevel );
            ChallengeManager.Instance.CompleteChallenge( challenge );
		}		
	}
	
	void Set5Medal() {
		Level l = GameManager.Instance.GetLevel(SelectedLevel);
		if (l.LevelType == LevelType.StoryLevel) {			
			ScoreLevel scoreLevel = ((ScoreLevel)l);
			
			var challenges = ChallengeManager.Instance.GetChallenges(scoreLevel);
            foreach (Challenge c in challenges)
            {
                c.Completed = false;
            }
			
            Challenge challenge = ChallengeManager.Instance.GetChallenge( 1, scoreLevel );
            ChallengeManager.Instance.CompleteChallenge( challenge );
            
            challenge = ChallengeManager.Instance.GetChallenge( 2, scoreLevel );
            ChallengeManager.Instance.CompleteChallenge( challenge );          
            
            challenge = ChallengeManager.Instance.GetChallenge( 3, scoreLevel );
            ChallengeManager.Instance.CompleteChallenge( challenge );
            
            challenge = ChallengeManager.Instance.GetChallenge( 4, scoreLevel );
            ChallengeManager.Instance.CompleteChallenge( challenge );
            
            challenge = ChallengeManager.Instance.GetChallenge( 5, scoreLevel );
            ChallengeManager.Instance.CompleteChallenge( challenge );
		}		
	}
}
