/*
 * Each collision awards points and advances the entrance one damage stage, playing that stage's
 * clip while clips remain. After HitsTillBreak hits it plays the collapse sound, fires the trigger
 * and disables the collider. After the breaking clip's length it disables this component.
 */
using UnityEngine;
using System.Collections;

public class BreakableEntrance : GameTriggerOnce
{
	
	public int PointsPerHit = 10;
	public int HitsTillBreak = 1;
	public AudioClip CollapseSound;
	public AudioClip HitSound;
	public AnimationClip[] Animations;
	
	private int numberOfHits;
	private Animation entranceAnimation;
	private Collider entranceCollider;
	
	
	
	// Use this for initialization
	void Awake ()
	{
		numberOfHits = 0;
		entranceCollider = collider;
		entranceAnimation = gameObject.GetComponentInChildren<Animation>();
	}
	
	void OnCollisionEnter(Collision collision)
	{
		PointsManager.Instance.AddPoints(PointsPerHit, collision.contacts[0].point);
		BreakBlock();
	}
	
	private void BreakBlock()
	{
		// Hits beyond the number of clips still count but play no clip.
		if(numberOfHits < Animations.Length)
		{
			entranceAnimation.Play(Animations[numberOfHits].name, AnimationPlayMode.Mix);
		}
	
		numberOfHits++;
		
		if(numberOfHits >= HitsTillBreak)
		{
			AudioManager.Instance.Play(CollapseSound);
			StartCoroutine(BreakWall());
		}
		else
		{
			AudioManager.Instance.Play(HitSound);
		}
	}
	
	private IEnumerator BreakWall()
	{
		trigger();
		entranceCollider.enabled = false;
		// numberOfHits-1 selects the clip of the breaking hit; for example, with HitsTillBreak 3
		// it waits for the length of Animations[2].
		yield return new WaitForSeconds(Animations[numberOfHits-1].length);
		enabled = false;
	}
}
