/*
 * Plays the sound once each time the animation's clip starts a new loop, counting loops as clip
 * time divided by clip length, rounded down.
 */
using UnityEngine;

public class PlaySoundOnLoop : MonoBehaviour {

    public AudioClip sound;

    int loopCount = -1;
    int prevLoopCount = -1;

    // Update is called once per frame
    void Update () {
        // Example: a 2 s clip at time 4.5 gives loop 2. Because prevLoopCount starts at -1, the
        // first frame also plays the sound.
        loopCount = Mathf.FloorToInt( animation[animation.clip.name].time / animation.clip.length );

        if( loopCount != prevLoopCount ) 
        {
            SingletonMonoBehaviour<AudioManager>.Instance.Play( sound );
        }

        prevLoopCount = loopCount;
    }

    void OnDestroy() {
        sound = null;
    }
}
