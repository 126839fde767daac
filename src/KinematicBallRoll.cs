/*
 * Switches a BallController between idling and rolling in a single physics step: BallToIdle
 * activates idling without changing facing, IdleToBall deactivates it, and the action finishes
 * right after.
 */
using HutongGames.PlayMaker;

[ActionCategory("_Paladin_Gameplay")]
public class KinematicBallRoll : FsmStateAction
{
	
	[RequiredField]
    public BallController Ball;
    public enum AnimationType { IdleToBall = 0, BallToIdle = 1 };
    public AnimationType animation;

	public KinematicBallRoll()
	{
	}

    public override void OnFixedUpdate()
    {
        if (animation == AnimationType.BallToIdle)
        {
            Ball.ActivateIdling(IdleFacing.DontChange);
        }
        else
        {
             Ball.DeactivateIdling();
        }

        base.OnFixedUpdate();
        Finish();
    }

	public override void Reset()
	{
	}
}
