/*
 * Starts completed and fails when the panda stick is hit while the panda's StickLeft is false; the
 * update text is shown each time StickLeft turns true.
 */
using System;
using UnityEngine;

public class PandasLeftStickChallenge : Challenge
{
	bool prevStickLeft;
	
	public override void StartChallenge ()
	{
		GameObject stick = GameObject.FindGameObjectWithTag("Panda Stick");
		stick.GetComponent<CollisionTrigger>().Triggered += new TriggerEvent(onStickHit);
		base.StartChallenge();
		challengeCompleted = true;
		// Read after setup so a stick already on the left when the challenge starts does not show
		// the text.
		prevStickLeft = Panda.Instance.StickLeft;
	}
	
	void onStickHit (GameTrigger trigger, EventArgs args)
	{
		if (!Panda.Instance.StickLeft) {
			challengeFailed = true;
			SetChallengeText( Formatted_Failed_sentence );
		}
	}
	
	public override void UpdateChallenge ()
	{
		if (!challengeFailed) {
			if (Panda.Instance.StickLeft && !prevStickLeft) {
				SetChallengeText( Formatted_Update_Sentence );
			}
			prevStickLeft = Panda.Instance.StickLeft;
		}
		
		base.UpdateChallenge ();
	}
}
