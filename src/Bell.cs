/*
 * When something hits the bell, it records whether every listed guard is defeated and fires its
 * trigger. It then sends the Fry at a random landed, undefeated guard. Update ends that attack
 * once the Fry stops attacking, or once the target is defeated or no longer vulnerable.
 */
using System.Collections.Generic;
using UnityEngine;

public class Bell : GameTrigger
{
	public List<Guard> Enemies;
	private List<Guard> activeEnemies;
	private Guard currentTarget;
	private Fry fry;
	private bool allEnemiesKilled;
	
	public bool AllEnemiesKilled
	{
		get
		{
			return allEnemiesKilled;
		}
	}
	
	void Start ()
	{
		this.activeEnemies = new List<Guard>();
	}
	
	void Update ()
	{
		// currentTarget is only assigned after fry has been found, so fry is set whenever this
		// check passes.
		if(this.currentTarget && this.fry.State != FryState.Stopped && this.fry.State != FryState.Enraged)
		{
			if(!SingletonMonoBehaviour<Fry>.Instance.IsAttacking || this.currentTarget.Defeated || !this.currentTarget.IsVulnerable)
			{
				this.fry.StopFryAttack ();
				this.currentTarget.StopConfusion();
				this.currentTarget = null;
			}
		}
	}
	
	private void OnCollisionEnter ()
	{
		this.allEnemiesKilled = true;
		
		foreach (Guard enemy in this.Enemies)
		{
			if(!enemy.Defeated)
			{
				this.allEnemiesKilled = false;
				break;
			}
		}
		
		this.trigger ();
		
		this.startFryAttack ();
	}
	
	private void startFryAttack ()
	{
		if(!fry)
		{
			fry = (Fry) FindObjectOfType(typeof(Fry));
		}
		
		if(fry)
		{
			if(fry.State == FryState.Following)
			{
				this.activeEnemies.Clear();
				
				foreach (Guard enemy in this.Enemies)
				{
					if(!enemy.Defeated && enemy.Landed)
					{
						this.activeEnemies.Add (enemy);
					}
				}

				if(this.activeEnemies.Count > 0)
				{
					// The integer Random.Range excludes its upper bound, so with 3 active guards
					// the index is 0, 1 or 2.
					this.currentTarget = this.activeEnemies[UnityEngine.Random.Range (0, this.activeEnemies.Count)];
				}
			}
			
			// This runs even when the Fry is not following or no guard qualifies, in which case
			// the earlier target or null is passed.
			fry.AttackGuard (this.currentTarget);
		}
	}
}
