/*
 * Any collision fires the trigger, destroys the cage and plays Fry's animation.
 */
using UnityEngine;

public class BreakableCage : GameTriggerOnce
{
	public GameObject Fry;
	
	private void OnCollisionEnter(Collision c)
	{
		trigger();
		
		Destroy(gameObject);
		
		Fry.animation.Play();
	}
}
