/*
 * Pushes objects on MomoLayer, layer 12 or layer 24 back along the flattened contact normal, plays
 * a sound and an animation, and awards points that shrink with each hit. For MomoLayer and layer
 * 12 the push scales with 2.5 times the object's mass. Layer 24 uses whatever weight is stored
 * from the last such hit, which starts at zero.
 */
using UnityEngine;

public class Bouncer : MonoBehaviour {

    public int Speed;
	public int InitialPoints = 10;
	public int PointsReductionPerHit = 2;
	public AudioClip[] Sound;
	public Animation anim;

	private Vector3 _normal;
	private GameObject _pinball;
	private int soundIndex;
	
	private float weight;
	
	void Start()
	{
		soundIndex = -1;
		
		// The warning is only logged when no clips are set and a play mode other than None is
		// chosen.
		if(Sound.Length <= 0 && PlayMode != SoundPlayMode.None)
		{
			Debug.LogWarning("No sound attached to this Bouncer!", this);
		}
	}

    protected void OnCollisionEnter(Collision c)
    {
		_pinball = c.collider.gameObject;
		
		if(_pinball.layer == GameTrigger.MomoLayer || _pinball.layer == 12)
		{
			this.weight = this._pinball.rigidbody.mass;
			// Modify the weight factor
			this.weight *= 2.5f;
	        
			this.playAudio();
			this.playAnimation();
			this.handleCollision(c);
			this.givePoints(c);
		}
		else if(_pinball.layer == 24) // The Mushroom layer
		{
			this.playAudio();
			this.playAnimation();
			this.handleCollision(c);
			this.givePoints(c);
		}
    }

    public void playAnimation()
    {
        if (this.anim != null)
            this.anim.Play();
    }

    private void givePoints(Collision c)
    {
        if (this.InitialPoints > 0)
        {
            PointsManager.Instance.AddPoints(this.InitialPoints, c.contacts[0].point);         
            this.InitialPoints -= this.PointsReductionPerHit;
			// Using the current value as the maximum only stops it going below zero. For example,
			// with 10 points and a reduction of 4 it awards 10, 6 and 2, then holds at 0 and
			// awards nothing more.
			this.InitialPoints = Mathf.Clamp(this.InitialPoints, 0, this.InitialPoints);
        }
    }

	private void handleCollision(Collision c)
	{	// Set the pinball's x and y position/velocity. Add force to move it away.
		if(_pinball.rigidbody && !_pinball.rigidbody.isKinematic)
        {
			_normal = c.contacts[0].normal;
			// Zeroing y keeps the push horizontal.
			_normal.y = 0;
			_pinball.rigidbody.velocity = Vector3.zero;
			// The body is stopped and placed 3.4 units from the contact point against the normal
			// before the impulse, so the push starts from a fixed spot.
			_pinball.rigidbody.position = c.contacts[0].point - _normal * 3.4f;
			
			// Impulse size is Speed times weight; for example, Speed 10 and mass 2 give weight 5
			// and an impulse of 50.
			_pinball.rigidbody.AddForce(-_normal * this.Speed * this.weight, ForceMode.Impulse);
		}
	}
	
	public SoundPlayMode PlayMode = SoundPlayMode.Random;
	
	public void playAudio()
	{
		if(this.Sound.Length > 0)
		{
			this.incrementIndex();
			
			// With mode None the index stays at -1, so the first clip plays.
			if(this.soundIndex < 0 || this.soundIndex >= this.Sound.Length)
			{
				AudioManager.Instance.Play(this.Sound[0]);
			}
			else
			{
				AudioManager.Instance.Play(this.Sound[this.soundIndex]);
			}
		}
	}
	
	private void incrementIndex()
	{
		if(PlayMode == SoundPlayMode.Random)
		{
			this.soundIndex = UnityEngine.Random.Range(0, this.Sound.Length);
		}
		else if(PlayMode == SoundPlayMode.Sequential)
		{
			// Starting from -1, sequential mode plays 0, 1, … up to Length-1, then wraps back to
			// 0.
			this.soundIndex = (this.soundIndex + 1) % this.Sound.Length;
		}
	}

	private void OnDestroy()
	{
		this.Sound = null;
	}
}
