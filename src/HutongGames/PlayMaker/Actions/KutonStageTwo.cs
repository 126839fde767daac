/*
 * Runs Kuton's middle boss phase, polling the Kuton singleton each frame until LivesLeft falls to
 * LivesOnExit, three by default. This stage has no throws. Its moves come from aerial attacks,
 * Whirlwind, slaps and walking, chosen while Kuton is Idle or right after a lost life.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("_Paladin_Boss")]
    public class KutonStageTwo : FsmStateAction
    {

        public int LivesOnExit = 3;

        public float GroundTime = 10f;
        public float AirTime = 10f;

        public float WalkSpeed = 30f;
        public float SlapForce = 150f;

        public float WhirlwindDuration = 5f;
        public float WhirlwindMovementSpeed = 300f;

        public float AerialTargetSpeed = 100f;
        public float AerialDiveDuration = 0.5f;

        public override void Reset()
        {

        }

        public override void OnEnter()
        {

            Kuton.Instance.SetSpecialCooldown(GroundTime);
            // Unlike the other stages, this one begins with an aerial attack at once instead of
            // waiting for Kuton to be Idle.
            Kuton.Instance.AerialAttack(AirTime, AerialTargetSpeed, AerialDiveDuration, true);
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
                    Kuton.Instance.AerialAttack(AirTime, AerialTargetSpeed, AerialDiveDuration, true);
                }
                else if (Kuton.Instance.State == KutonState.Idle)
                {
                    // While Idle, Kuton keeps attacking from the air until InAir turns false, then
                    // prefers Whirlwind, then a slap, then walking.
                    if (Kuton.Instance.InAir())
                    {
                        Kuton.Instance.AerialAttack(AirTime, AerialTargetSpeed, AerialDiveDuration, true);
                    }
                    else if (Kuton.Instance.SpecialOffCooldown())
                    {
                        Kuton.Instance.Whirlwind(GroundTime, WhirlwindDuration, WhirlwindMovementSpeed);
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

        public override void OnExit()
        {
        }


    }


}
