/*
 * Owns every Challenge component under this object and tracks progression across scenes. Start
 * passes the saved completed IDs to UpdateList, which makes one challenge per level active: the
 * rank after the highest completed one. OnLevelStart only sets a flag; the next Update starts the
 * level's active challenge, then forwards Update and FixedUpdate to it until OnLevelCompleted or
 * OnLevelFailed. On success the challenge calls CompleteChallenge, which activates the next rank,
 * marks the challenge completed and saves all completed IDs through ProgressionManager.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChallengeManager : SingletonMonoBehaviour<ChallengeManager>
{
	public const int ChallengesPerLevel = 5;
	
	private List<Challenge> challenges = null;
	private ScoreLevel		currentLevel = null;
	private Challenge 	currentChallenge;
	private Challenge	nextActiveChallenge;
	private bool IsPlayingWithChallenge;
	/// <summary>
	/// Set by OnLevelStart and consumed by the next Update.
	/// </summary>
	private bool CallStartChallengeThisFrame;
	public Challenge overrideChallengeFromEditor;
	/// <summary>
	/// Holds the challenge completed during the current level run, or null. It is cleared at level
	/// start and on failure.
	/// </summary>
	public Challenge CompletedChallengeThisLevel;
	
	private bool challengesPaused = false;
	
	public Challenge CurrentChallenge
	{
		get { return currentChallenge; }
	}
	
	public Challenge NextActiveChallenge
	{
		get { return nextActiveChallenge; }
	}
	
	public bool ChallengesPaused
	{
		get { return challengesPaused; }
	}
	
	void Start()
	{
		// Survives scene loads, so the challenge list and its flags persist between levels.
		DontDestroyOnLoad(this.gameObject);
		
		// Add all the challenges in the scene to the challenge class
		Challenge[] childChallenges = this.GetComponentsInChildren<Challenge>();
		challenges = new List<Challenge>(childChallenges);
		
		int[] completedChallenges = ProgressionManager.Instance.GetCompletedChallenges(); // load from the save file
		UpdateList(completedChallenges);
	}
	
	void Update()
	{
		if (CallStartChallengeThisFrame) // startChallenge has to be called after the level is completely started.
		{
			CallStartChallengeThisFrame = false;
			// Becomes null when the level has no active challenge, for example after all its ranks
			// are completed; nothing is then started or updated.
			currentChallenge = ActiveChallenge(currentLevel);
			if (currentChallenge != null)
			{
				currentChallenge.StartChallenge();
				// Computed while the current challenge is still active, because NextChallenge
				// looks for the active rank plus one.
				nextActiveChallenge = NextChallenge(currentLevel);
				IsPlayingWithChallenge = true;
			}
		}
		
		if (IsPlayingWithChallenge && currentChallenge != null)
		{
			currentChallenge.UpdateChallenge();
		}
	}
	
	void FixedUpdate()
	{
		if (IsPlayingWithChallenge && currentChallenge != null)
		{
			currentChallenge.FixedUpdateChallenge();
		}
	}
	
	public void UpdateList(int[] completed)	// Complete the list with the ints from the savefile
	{
		// Disable and uncomplete all challenges
		foreach(Challenge c in challenges)
		{
			c.IsActive  = false;
			c.Completed = false;
			// Every pass re-marks the whole saved set, so a challenge reset later in the loop is
			// marked again in its own pass, and the end state matches the saved IDs. IDs with no
			// matching challenge are ignored.
			foreach(int i in completed)
			{
				Challenge complete = GetChallenge(i);
				if (complete != null)
				{
					complete.Completed = true;
				}
			}
		}
		
		// Enable the next top challenge of every level
		foreach (ScoreLevel level in GameManager.Instance.ScoreLevels)
		{
			// Ranks are matched from 1. With none completed, maxRank stays 0 and rank 1 is
			// enabled; with ranks 1 and 2 completed, rank 3 is enabled. Once the last rank is done
			// no rank matches, and the level has no active challenge.
			int maxRank = 0;
			List<Challenge> chals = GetChallenges(level);
			foreach(Challenge chal in chals)
			{
				if (chal.Completed)
				{
					if (chal.Rank > maxRank)
					{
						maxRank  = chal.Rank;
					}
				}
			}
			
			Challenge next = GetChallenge(maxRank + 1, level);	// Get next and enable it
			if (next != null)
			{
				next.IsActive = true;
			}
		}
	}
	
	public List<Challenge> GetCompletedChallengesForLevel(ScoreLevel l)
	{
		List<Challenge> chals     = GetChallenges(l);
		List<Challenge> completed = new List<Challenge>();
		foreach(Challenge c in chals)
		{
			if (c.Completed)
			{
				completed.Add(c);
			}
		}
		return completed;
	}
	
	public Challenge GetChallenge(int Rank, ScoreLevel l)
	{
		// Returns the first challenge of that level with the given rank, or null.
		Challenge chal = null;
		List<Challenge> chals = GetChallenges(l);
		foreach(Challenge r in chals)
		{
			if (Rank == r.Rank)
			{
				chal = r;
				break;
			}
		}
		return chal;
	}
	
	private Challenge GetChallenge(int id)
	{
		Challenge chal = null;
		foreach(Challenge c in challenges)
		{
			if (id == c.ID)
			{
				chal = c;
				break;
			}
		}
		return chal;
	}
	
	public List<Challenge> GetChallenges(ScoreLevel l)	// Copy from chosen level
	{
		// A new list is built on each call, so callers may change it; the challenge objects inside
		// are shared.
		List<Challenge> levelchals = new List<Challenge>();
		foreach(Challenge c in challenges)
		{
			if (l.UniqueID == c.LevelID)
			{
				levelchals.Add(c);
			}
		}
		// Sorts in ascending rank order.
		levelchals.Sort(delegate (Challenge n1, Challenge n2) { return n1.Rank.CompareTo(n2.Rank); });	// sorted on rank
		return levelchals;
	}
	
	public void CompleteChallenge(Challenge c)
	{
		Challenge next = null;
		ScoreLevel l = GetLevel(c.LevelID);
		// Order matters: the next challenge is looked up while c is still the active one, because
		// NextChallenge finds the active challenge and picks its rank plus one. Deactivating c
		// first would leave no active challenge to start from.
		next = NextChallenge(l);
		if (next != null)
		{
			next.IsActive = true;
		}
		else
		{
			Debug.Log("No more challenges in this level.");
		}
		c.IsActive = false;	// Disable current challenge
		c.Completed = true;   // Complete the current challenge
		CompletedChallengeThisLevel = c;
		
		// Saves every completed ID, not just this one, so the save holds the full set that
		// UpdateList expects on load.
		ProgressionManager.Instance.SaveChallenges(completedChallenges());
	}
	
	public Challenge ActiveChallenge(ScoreLevel l)
	{
		Challenge active = null;
		// List order follows the child components, not rank; the first active match wins.
		foreach(Challenge c in challenges)
		{
			if (l.UniqueID == c.LevelID && c.IsActive)
			{
				active = c;
				break;
			}
		}
		return active;
	}
	
	public Challenge NextChallenge(ScoreLevel lev)
	{
		Challenge active = ActiveChallenge(lev);
		Challenge next = null;
		if (active != null)
		{
			List<Challenge> chals = GetChallenges(lev);
			foreach(Challenge c in chals)
			{
				if ((active.Rank + 1) == c.Rank)
				{
					next = c;
					break;
				}
			}
		}
		return next;
	}
	
	public ScoreLevel GetLevel(LevelName levelID)
	{
		ScoreLevel level = null;
		foreach( ScoreLevel sl in GameManager.Instance.ScoreLevels)
		{
			if (sl.UniqueID == levelID)
			{
				level = sl;
				break;
			}
		}
		return level;
	}
	
	private int[] completedChallenges()
	{
		// Collects IDs in child order, which is the form ProgressionManager receives.
		List<int> l = new List<int>();
		foreach(Challenge c in challenges)
		{
			if (c.Completed)
			{
				l.Add(c.ID);
			}
		}
		return l.ToArray();
	}
	
	public int  NumCompletedChallenges(ScoreLevel currentLevel)
	{
		List<Challenge> chals = GetChallenges(currentLevel);
		int numCompleted = 0;
		foreach(Challenge c in chals)
		{
			if (c.Completed)
			{
				numCompleted++;
			}
		}
		return numCompleted;
	}
	
	public int NumCompletedChallenges()
	{
		int numCompleted = 0;
		// Challenges whose LevelID matches no ScoreLevel are not counted.
		foreach(ScoreLevel currentLevel in GameManager.Instance.ScoreLevels)
		{
			numCompleted += NumCompletedChallenges(currentLevel);
		}
		return numCompleted;
	}
	
	private void DebugList()
	{
		Debug.Log("Complete list");
		foreach(Challenge c in challenges)
		{
			Debug.Log(c);
		}
		Debug.Log(" ");
		Debug.Log("Active list");
		foreach(Challenge c in challenges)
		{
			if (c.IsActive)
			{
				Debug.Log(c);
			}
		}
	}
	
	private bool ListHasErrors()
	{
		bool hasErrors = false;
		// Every ordered pair is compared, so each duplicate is logged twice.
		foreach(Challenge c1 in challenges)
		{
			foreach(Challenge c2 in challenges)
			{
				if(c1 != c2)
				{
					if (c1.Rank == c2.Rank && c1.LevelID == c2.LevelID)
					{
						Debug.Log("error in list: duplicate ranks in level: " + c1.LevelID);
						hasErrors = true;
					}
					if (c1.ID == c2.ID)
					{
						Debug.Log("error in list: duplicate ID's: ID" + c1.ID);
						hasErrors = true;
					}
					if (c1.Title == c2.Title)
					{
						Debug.Log("error in list: duplicate Title: Title" + c1.Title);
						hasErrors = true;
					}
					if (c1.Description == c2.Description)
					{
						Debug.Log("error in list: duplicate Description: Description" + c1.Description);
						hasErrors = true;
					}
				}
			}
		}
		return hasErrors;
	}
	
	public void OnLevelStart(ScoreLevel l)
	{
		CallStartChallengeThisFrame	= true;
		currentLevel = l;
		CompletedChallengeThisLevel = null;
	}
	
	public void OnLevelCompleted()
	{
		// Lets the current challenge report success before play stops. Afterwards
		// CompletedChallengeThisLevel holds the challenge completed in this run, or null.
		if (IsPlayingWithChallenge && currentChallenge != null) 
		{
			currentChallenge.OnLevelComplete();
		}
		IsPlayingWithChallenge = false;
	}
	
	public void OnLevelFailed()
	{
		// No result is reported on failure, and the marker for this level is cleared.
		IsPlayingWithChallenge = false;
		CompletedChallengeThisLevel = null;
	}
	
	public void PauseChallenges()
	{
		challengesPaused = true;
	}
	
	public void ResumeChallenges()
	{
		challengesPaused = false;
	}
}
