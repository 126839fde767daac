/*
 * Completes on the first trigger of the PassTroughTrigger on the object tagged "Secret Room
 * Trigger"; the completed check makes later triggers do nothing.
 */
using System;
using UnityEngine;

public class FindSecretRoomChallenge : Challenge {
	
	public override void StartChallenge ()
	{
		challengeCompleted = false;
		
		GameObject go = GameObject.FindGameObjectWithTag("Secret Room Trigger");
		go.GetComponent<PassTroughTrigger>().Triggered += new TriggerEvent(FindSecretRoomChallenge_Triggered);

		base.StartChallenge ();
	}

	void FindSecretRoomChallenge_Triggered (GameTrigger trigger, EventArgs args)
	{
		if (!challengeCompleted)
		{
			challengeCompleted = true;
			SetChallengeText(CompletedString);
		}
	}
}
