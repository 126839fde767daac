/*
 * Turns on the Kuton's super mode with nine tuning scalars at start and counts as completed when
 * the level completes.
 */
using UnityEngine;

public class SuperKutonChallenge : Challenge
{
	public float WalkSpeedScalar = 1;
	public float SlapForceScalar = 1;
	public float GroundTimeScalar = 1;
	public float AirTimeScalar = 1;
	public float WhirlwindDurationScalar = 1;
	public float AerialTargetSpeedScalar = 1;
	public float ThrowPreperationTimeScalar = 1;
	public float NumberOfAimedShotsScalar = 1;
	public float NumberOfRapidShotsScalar = 1;
	
	public override void StartChallenge ()
	{
		Kuton.Instance.EnableSuperKuton(WalkSpeedScalar, SlapForceScalar, GroundTimeScalar, AirTimeScalar,
			WhirlwindDurationScalar, AerialTargetSpeedScalar, ThrowPreperationTimeScalar,
		    NumberOfAimedShotsScalar, NumberOfRapidShotsScalar);
		base.StartChallenge ();
	}
	
	public override void OnLevelComplete ()
	{
		// Set before the base call, so the flag is already true while the base handler runs.
		challengeCompleted = true;
		base.OnLevelComplete ();	
	}
}
