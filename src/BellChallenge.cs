/*
 * Starts as completed and fails only when a bell is triggered a second time. Each first hit of a
 * bell is recorded in bellsHit and updates the HUD text.
 */
using UnityEngine;
using System.Collections.Generic;

public class BellChallenge : Challenge
{
	List<Bell> allBells = new List<Bell>();
	List<Bell> bellsHit = new List<Bell>();
	
	public override void StartChallenge()
	{
		Object[] bells = GameObject.FindObjectsOfType(typeof(Bell));
		
		foreach(UnityEngine.Object bellObject in bells)
		{
			allBells.Add((Bell)bellObject);
			((Bell)bellObject).Triggered += new TriggerEvent(onBellTriggered);
		}
		
		base.StartChallenge();
		// Set after base.StartChallenge because that call resets challengeCompleted to false.
		challengeCompleted = true;
	}
	
	private void onBellTriggered(GameTrigger trigger, System.EventArgs args)
	{
		if (!challengeFailed)
		{
			// Contains compares references, so a repeat means the same bell component was
			// triggered again.
			if (!bellsHit.Contains((Bell)trigger))
			{
				bellsHit.Add((Bell)trigger);
				SetChallengeText(Formatted_Update_Sentence);
			}
			else
			{
				challengeFailed = true;
				SetChallengeText(Formatted_Failed_sentence);
			}
		}
	}
}
