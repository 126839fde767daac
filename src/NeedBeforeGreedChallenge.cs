/*
 * Starts completed and fails if the first Lootbox found in the scene is hit at any point.
 */
using System;
using UnityEngine;

public class NeedBeforeGreedChallenge : Challenge
{
	public override void StartChallenge ()
	{
		Lootbox lootbox = (FindObjectOfType(typeof(Lootbox))) as Lootbox;
		lootbox.Triggered += new TriggerEvent(OnLootboxHit);
		base.StartChallenge ();
		challengeCompleted = true;
	}
	
	void OnLootboxHit (GameTrigger trigger, EventArgs args)
	{
		challengeFailed = true;
		SetChallengeText(Formatted_Failed_sentence);
	}
}
