/*
 * Fails the run when an attack ends without defeating any guard, and completes it once every guard
 * found at start has been defeated. StartChallenge counts the guards and subscribes to each one's
 * Triggered event, and the handler counts defeats. UpdateChallenge watches the attack flag from
 * frame to frame and uses guardDefeated to tell whether the attack that just ended hit anything.
 */
using UnityEngine;

public class AccuracyChallenge : Challenge
{
	private bool fryIsAttacking;
	private bool guardDefeated;
	private int numberOfGuards;
	private int guardsDefeated;
	
	public override string Formatted_Update_Sentence
	{
		get
		{
			// Shows how many guards are still standing; for example, 4 guards with 1 defeated
			// formats {0} as 3.
			return string.Format(UpdateString, numberOfGuards - guardsDefeated);		
		}
	}
	
	public override void StartChallenge()
	{
		Object[] guardObjects = GameObject.FindObjectsOfType(typeof(Guard));
		Guard[] guards = new Guard[guardObjects.Length];
		for (int i = 0; i < guardObjects.Length; i++)
		{
			guards[i] = (Guard)guardObjects[i];
			guards[i].Triggered += new TriggerEvent(onGuardDefeated);
		}
		numberOfGuards = guards.Length;
		guardsDefeated = 0;
		
		base.StartChallenge();
	}
	
	private void onGuardDefeated(GameTrigger trigger, System.EventArgs args)
	{
		if (!challengeFailed)
		{
			guardDefeated = true;
			guardsDefeated++;
			
			// With no guards in the scene this handler never runs, so challengeCompleted stays
			// false.
			if (guardsDefeated >= numberOfGuards)
			{
				challengeCompleted = true;
				SetChallengeText(CompletedString);
			}
			else
			{
				SetChallengeText(Formatted_Update_Sentence);
			}
		}
	}
	
	public override void UpdateChallenge()
	{
		if (!challengeFailed)
		{
			// The start of a new attack clears guardDefeated, so only defeats during this attack
			// count.
			if (Fry.Instance.IsAttacking && !fryIsAttacking)
			{
				fryIsAttacking = true;
				guardDefeated  = false;
			}
			else if (Fry.Instance.IsAttacking)
			{
				// do nothing
			}
			else if (!Fry.Instance.IsAttacking && fryIsAttacking)
			{
				fryIsAttacking = false;
				if (!guardDefeated)
				{
					challengeFailed = true;
					SetChallengeText(Formatted_Failed_sentence);
				}
			}
		}
		
		base.UpdateChallenge();
	}
}
