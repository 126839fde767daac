/*
 * Base class for challenges driven by ChallengeManager. StartChallenge resets the run flags and
 * shows the briefing, UpdateChallenge and FixedUpdateChallenge run each frame, and OnLevelComplete
 * reports success only when challengeCompleted is set and challengeFailed is not. Subclasses set
 * those two flags and override the Formatted_ properties to fill placeholders in the inspector
 * strings.
 */
using UnityEngine;

public class Challenge : MonoBehaviour
{
	public int ID;
	public int Rank;
	public LevelName LevelID;
	
	public string Title;
	public string Description;
	public string Briefing;
	public string UpdateString;
	
	public string FailedString = "You did not complete the challenge";
	public string CompletedString = "You completed the challenge!";
	
	/// <summary>
	/// Per-run result flags, reset by StartChallenge. They are separate from the saved IsActive and
	/// Completed state that ChallengeManager keeps.
	/// </summary>
	protected bool challengeCompleted;
	protected bool challengeFailed;
	
	private bool isActive;
	private bool completed;
	
	public virtual string Formatted_Description
	{
		get { return Description; }
	}

	public virtual string Formatted_Briefing
	{
		get { return Briefing; }
	}

	public virtual string Formatted_Update_Sentence
	{
		get { return UpdateString; }
	}

	public virtual string Formatted_Failed_sentence
	{
		get { return FailedString; }
	}
	
	public bool IsActive
	{
		get { return isActive; }
		set { isActive	= value; }
	}
	
	public bool Completed
	{
		get { return completed; }
		set { completed	= value; }
	}
	
	public override string ToString ()
	{
		return string.Format ("Challenge id = {0}, title = {1}, LevelID = {2}, Rank = {3}, IsActive = {4}, Completed = {5}", ID.ToString(), Title, LevelID, Rank, isActive, Completed);
	}
	
	public virtual void StartChallenge()
	{
		// An override that wants to start as completed must set challengeCompleted after calling
		// this.
		challengeCompleted = false;
		challengeFailed = false;
		SetChallengeText(Formatted_Briefing);
	}
	
	public virtual void UpdateChallenge()
	{
	}
	
	public virtual void FixedUpdateChallenge()
	{
	}
	
	public virtual void OnLevelComplete()
	{
		if (challengeCompleted && !challengeFailed)
		{
			ChallengeManager.Instance.CompleteChallenge(this);
		}
	}
	
	public virtual void OnLevelFailed()
	{
		Debug.Log("Challenge failed");
	}
	
	/// <summary>
	/// Falls back to a log message when no HUDController exists, so challenges still run without a
	/// HUD.
	/// </summary>
	protected void SetChallengeText(string text)
	{
		if (HUDController.Instance)
		{
			HUDController.Instance.UpdateChallengeText(text);
		}
		else
		{
			Debug.Log("There is no HUDController!");
		}
	}
}
