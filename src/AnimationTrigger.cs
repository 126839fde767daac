using UnityEngine;

public class AnimationTrigger : GameTriggerOnce
{
	public Animation animation; //Animation component of the GameObject you want to animate
    public AnimationClip clip; //Animation Clip to play
	
	void OnTriggerEnter ()  
	{					
		if (IsTriggered!=true) 
		{							
	        if (animation!=null && clip!=null)
	        {
	        	animation.clip=clip;
                animation.Play();
            }
			// Runs even without animation or clip, so later entries never play.
			trigger();				        
		}
	}	
}
