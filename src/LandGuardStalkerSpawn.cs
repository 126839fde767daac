/*
 * Drops a guard stalker into play: OnEnter spawns it and starts its downward charge, and OnUpdate
 * waits until it reports Landed.
 */
using HutongGames.PlayMaker;
using UnityEngine;


[ActionCategory("_Paladin_Gameplay")]
public class LandGuardStalkerSpawn : FsmStateAction
{

	public GuardStalkerSpawn guardStalkerSpawn;
    public AnimationClip idleAnimation;
    public bool ActivateAfterLanding;

    public Bell AddToBellTrigger;

	public LandGuardStalkerSpawn()
	{
	}


	public override void OnEnter()
	{
		guardStalkerSpawn.Spawn();
		guardStalkerSpawn.ChargeDown();
		base.OnEnter();
	}
	

	public override void OnUpdate()
	{
		if (guardStalkerSpawn.Landed())
		{
            // Once it has landed, the HomingGuard is either switched on, or left off while the
            // idle clip cross-fades in over 0.1 seconds; the guard may also join a bell's Enemies
            // list before the action finishes.
            if (ActivateAfterLanding)
            {
                guardStalkerSpawn.GetComponent<HomingGuard>().enabled = true;
            }
            else
            {
                guardStalkerSpawn.GetComponent<HomingGuard>().enabled = false;

                if (idleAnimation != null)
                {
                    guardStalkerSpawn.gameObject.animation.CrossFade(idleAnimation.name, 0.1f);
                }
            }

            if (AddToBellTrigger) { AddToBellTrigger.Enemies.Add(guardStalkerSpawn.GetComponent<Guard>()); }
			
            Finish();
		}

        base.OnUpdate();
	}

	public override void Reset()
	{
		guardStalkerSpawn = null;
	}
}
