using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fails if any target is hit while the last flipper touched was a right one. Completes after as
/// many hits as there are targets. Once it has failed or completed, later hits change nothing.
/// </summary>
public class LeftFlipperTargets : Challenge
{
	List<object> Triggers;
	int targetCount;
	
	public override void StartChallenge ()
	{
		Triggers = new List<object>();
		targetCount = 0;
		object[] targets = FindObjectsOfType(typeof(Target));
		object[] animatedTargets = FindObjectsOfType(typeof(AnimatedTarget));
		
		Triggers.AddRange(targets);
		Triggers.AddRange(animatedTargets);
		
		foreach (GameTrigger obj in Triggers) {
			// Both Target and AnimatedTarget objects are subscribed. The list is cast to
			// GameTrigger here.
			obj.Triggered += new TriggerEvent(OnTargetHit);
		}
		
		SetChallengeText( Formatted_Briefing );
		
		base.StartChallenge ();
	}
	
	void OnTargetHit (GameTrigger trigger, EventArgs args)
	{
		if (challengeFailed || challengeCompleted)
			return;
		if (GameManager.Instance.LastContactedFlipper.Direction == FlipperDirection.Right) {
			challengeFailed = true;
			SetChallengeText(FailedString);
		} else {
			targetCount++;
			// Hits are counted, not distinct targets, so hitting one target repeatedly also
			// reaches the total.
			if (targetCount >= Triggers.Count) {
				challengeCompleted = true;
				SetChallengeText(CompletedString);		
			}
		}
	}	
}
