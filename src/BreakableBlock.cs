using UnityEngine;
using System.Collections;

/// <summary>
/// Awards PointsPerHit on each counted hit, and after HitsTillBreak hits plays its animation, then
/// hides or resets itself.
/// </summary>
[RequireComponent(typeof(Animation))]
public class BreakableBlock : GameTrigger
{
	public int PointsPerHit = 10;
	public int HitsTillBreak = 1;
	public bool IgnoreMomo;
	public int CurrentHits;
	public AudioClip[] Sounds;
	public SoundPlayMode PlayMode = SoundPlayMode.Random;
	
	public bool ResetOnDestroy;
	
	public bool AnimFinished = true;

	private GameObject _localGameObject;
	private Animation _localAnimation;
	private Collider _localCollider;
	private int soundIndex = -1;
	
	
	
	void Awake()
	{
		_localGameObject = this.gameObject;
		_localAnimation = this.animation;
		_localCollider = this.collider;
	}
	
	IEnumerator OnCollisionEnter(Collision collision)
	{
		// Layer 8 hits are skipped only when IgnoreMomo is set.
		GameObject collider = collision.collider.gameObject;
		// Direkt check mit versteckten Wänden bzw. Momo versagt nämlich bei OnCollisionEnter
		if(!IgnoreMomo || !(collider.layer == MomoLayer)) // Youngster
		{
			PointsManager.Instance.AddPoints(PointsPerHit, collision.contacts[0].point);
			this.playAudio();
			
			CurrentHits++;
			
			// Uses equality, so hits past HitsTillBreak never replay the break.
			if(CurrentHits == HitsTillBreak)
			{
				// Disabled once the block breaks. Only Reset turns it back on.
				_localCollider.enabled = false;
				// Wenn die Animation abgespielt ist, dann schalte das Objekt ab			
				trigger();
				AnimFinished = false;
				_localAnimation.Play();
				// AnimFinished stays false for the clip's full length, which others can poll.
				yield return new WaitForSeconds(_localAnimation.clip.length);
				AnimFinished = true;
				
				if(ResetOnDestroy)
				{
					Reset();
				}
				else
				{
					_localGameObject.SetRecursivelyActive(false);
				}
			}
		}
	}
	
	public void playAudio()
	{
		this.incrementIndex();
		
		// With PlayMode None the index stays at -1 and no sound plays.
		if(this.soundIndex >= 0 && this.soundIndex < this.Sounds.Length)
		{
			AudioManager.Instance.Play(this.Sounds[this.soundIndex]);
		}
	}
	
	private void incrementIndex()
	{
		if(PlayMode == SoundPlayMode.Random)
		{
			this.soundIndex = UnityEngine.Random.Range(0, this.Sounds.Length);
		}
		else if(PlayMode == SoundPlayMode.Sequential && this.Sounds.Length > 0)
		{
			this.soundIndex = (this.soundIndex + 1) % this.Sounds.Length;
		}
	}
	
	/// <summary>
	/// Resets the current hits
	/// </summary>
	public void Reset ()
	{
		this.CurrentHits = 0;
		this._localCollider.enabled = true;
		// Leaves the block hidden with zero hits. Respawn makes it visible again.
		this._localGameObject.SetRecursivelyActive(false);
	}
	
	/// <summary>
	/// Makes the block visible again
	/// </summary>
	public void Respawn()
	{	
		this._localGameObject.SetRecursivelyActive(true);
		
		// Sampling at time 0 restores the unbroken pose before the animation is stopped.
		this._localAnimation.gameObject.SampleAnimation(_localAnimation.clip, 0.00f);
		this._localAnimation.Stop();
	}
}
