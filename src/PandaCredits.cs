/*
 * Moves the panda through a list of spots during the credits, playing a random clip on its first
 * child and blinking it in at each spot. When the index runs past the last spot, it wraps to the
 * first one and this object's own animation restarts.
 */
using UnityEngine;

public class PandaCredits : MonoBehaviour {

    public GameObject[] blinkSpots;
    public Panda panda;

    public AnimationClip[] clips;

    int currentSpot = 0;
	
    public void BlinkToNextSpot()
    {
        // The index is incremented before use and starts at 0, so the first call goes to spot 1,
        // and spot 0 is reached only after a wrap.
        currentSpot++;

        if( currentSpot >= blinkSpots.Length ) 
        {
            currentSpot = 0;
            animation.Stop();
            animation.Play();
        }

        
        panda.transform.position = blinkSpots[currentSpot].transform.position;
        panda.transform.GetChild(0).animation.Play( clips[Random.Range( 0, clips.Length )].name );
        panda.gameObject.SetRecursivelyActive(true);
        panda.BlinkInPlace();
    }

	// Update is called once per frame
    void Update () {
        // API for debugging
        if( Input.GetKeyDown( KeyCode.A ) ) 
        {
            BlinkToNextSpot();
        }
	}
}
