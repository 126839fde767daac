/*
 * Runs Kuton's first boss phase by polling the Kuton singleton every frame until its remaining
 * lives fall to LivesOnExit. OnEnter starts the throw cooldown. After that, a new move is chosen
 * only while Kuton is Idle, in priority order: a throw when the cooldown has expired, otherwise a
 * slap when MomoSlapable reports true, otherwise walking.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("_Paladin_Boss")]
    public class KutonStageOne : FsmStateAction
    {

        /// <summary>
        /// With the default 6, the stage ends as soon as LivesLeft drops to 6 or below.
        /// </summary>
        public int LivesOnExit = 6;
		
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


        public override void Reset()
        {
        }

        public override void OnEnter()
        {
            Kuton.Instance.SetThrowCooldown(ThrowCooldownTime);
        }

        public override void OnExit()
        {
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
                    // In this stage a lost life is set straight back to Idle, so the Idle check
                    // below picks a new move on the same frame.
                    Kuton.Instance.State = KutonState.Idle;
                }

                if (Kuton.Instance.State == KutonState.Idle)
                {
                    if (Kuton.Instance.ThrowsOffCooldown())
                    {
                        // Random.Range over floats can return both ends; values above 0.5 pick
                        // aimed shots and anything else picks rapid shots.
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
