/*
 * Runs Kuton's final boss phase, polling the Kuton singleton each frame until LivesLeft reaches
 * LivesOnExit, zero by default. It mixes the moves of the earlier stages. OnEnter starts both the
 * throw cooldown and the GroundTime special cooldown, and a new move is chosen only while Kuton is
 * Idle or has just lost a life.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("_Paladin_Boss")]
	public class KutonStageThree : FsmStateAction
	{

        public int LivesOnExit = 0;

        /// <summary>
        /// GroundTime is used both as the starting special cooldown and as the value handed to
        /// Whirlwind; AirTime goes to every AerialAttack call.
        /// </summary>
        public float GroundTime = 10f;
        public float AirTime = 10f;

        public float WalkSpeed = 30f;
        public float SlapForce = 150f;

        public float ThrowCooldownTime = 10f;
        public float ThrowPreperationTime = 1.5f;

        public int NumberOfAimedShots = 1;
        public float TimeBetweenAimedShots = 1f;
        public float AimedShotSpeed = 200f;

        public int NumberOfRapidShots = 3;
        public float TimeBetweenRapidShots = 0.5f;
        public float RapidShotSpeed = 150f;

        public float WhirlwindDuration = 5f;
        public float WhirlwindMovementSpeed = 300f;

        public float AerialTargetSpeed = 100f;
        public float AerialDiveDuration = 0.5f;


		public override void Reset()
		{
		}

		public override void OnEnter()
		{
            Kuton.Instance.SetThrowCooldown(ThrowCooldownTime);
            Kuton.Instance.SetSpecialCooldown(GroundTime);
		}

		public override void OnUpdate()
		{
            if (Kuton.Instance.LivesLeft <= LivesOnExit)
            {
                Finish();
            }
            else
            {
                if (Kuton.Instance.State == KutonState.LostLife)
                {
                    // Unlike stage one, losing a life sends Kuton into an aerial attack rather
                    // than back to Idle.
                    Kuton.Instance.AerialAttack(AirTime, AerialTargetSpeed, AerialDiveDuration, true);
                }
                else if (Kuton.Instance.State == KutonState.Idle)
                {
                    // Priority while Idle: an aerial attack while Kuton is still in the air, then
                    // Whirlwind when the special is ready, then throws, then a slap, and walking
                    // only when nothing else applies.
                    if (Kuton.Instance.InAir())
                    {
                        Kuton.Instance.AerialAttack(AirTime, AerialTargetSpeed, AerialDiveDuration, true);
                    }
                    else if (Kuton.Instance.SpecialOffCooldown())
                    {
                        Kuton.Instance.Whirlwind(GroundTime, WhirlwindDuration, WhirlwindMovementSpeed);
                    }
                    else if (Kuton.Instance.ThrowsOffCooldown())
                    {
                        if (UnityEngine.Random.Range(0f, 1f) > 0.5f)
                        {
                            Kuton.Instance.AimedShots(ThrowCooldownTime, ThrowPreperationTime, NumberOfAimedShots, TimeBetweenAimedShots, AimedShotSpeed);
                        }
                        else
                        {
                            Kuton.Instance.RapidShots(ThrowCooldownTime, ThrowPreperationTime, NumberOfRapidShots, TimeBetweenRapidShots, RapidShotSpeed);
                        }
                    }
                    else if (Kuton.Instance.MomoSlapable())
                    {
                        Kuton.Instance.Slap(SlapForce);
                    }
                    else
                    {
                        Kuton.Instance.Walk(WalkSpeed);
                    }
                }
            }
		}

    }
}
