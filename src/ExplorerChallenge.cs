/*
 * Counts triggers from the BreakableEntrance on every object tagged "Secret Door" and completes
 * once targetAmount of them have fired.
 */
using System;
using UnityEngine;

public class ExplorerChallenge : Challenge
{
	public int targetAmount;
	int found;
	
	public override void StartChallenge ()
	{
		found = 0;
		foreach (GameObject obj in GameObject.FindGameObjectsWithTag("Secret Door")) {
			obj.GetComponent<BreakableEntrance>().Triggered += new TriggerEvent(OnTargetHit);	
		}
		
		base.StartChallenge ();
	}
	
	void OnTargetHit (GameTrigger trigger, EventArgs args)
	{
		if (!challengeCompleted)
		{
			found++;
			// The text is updated before the check, so the last find shows 0 left through
			// UpdateString rather than CompletedString.
			SetChallengeText(Formatted_Update_Sentence);
			if (found >= targetAmount)
			{
				challengeCompleted = true;
			} 
		}
	}
	
	public override string Formatted_Description {
		get {
			return string.Format( Description, targetAmount );
		}
	}
	
	public override string Formatted_Update_Sentence {
		get {
			return string.Format( UpdateString , (targetAmount-found));	
		}
	}
}
