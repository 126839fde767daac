/*
 * Replays a clip through AudioManager in a loop. Its owner must call Update every frame.
 */
using UnityEngine;

class LoopSound {

	private AudioClip audio;
	private float timer;

    public LoopSound(AudioClip audio)
    {
        this.audio = audio;
    }
	
	public AudioClip Audio
	{
		get
		{
			return audio;
		}
	}
	
	public void Update(){
		timer += Time.deltaTime;
		// The clip is replayed 0.21 s before it ends, so a 2 s clip repeats every 1.79 s.
		if(timer>=(audio.length-0.21f)){
			timer = 0;
			SingletonMonoBehaviour<AudioManager>.Instance.Play (audio);
		}
	}
}
