/*
 * Marks itself completed as soon as it starts, after base.StartChallenge runs.
 */
using UnityEngine;

public class LevelCompleteChallenge : Challenge
{
	public override void StartChallenge ()
	{
		base.StartChallenge ();
		challengeCompleted = true;
	}
}
