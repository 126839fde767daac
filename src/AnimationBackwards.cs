using UnityEngine;

/// <summary>
/// Plays this object's default clip in reverse.
/// </summary>
public class AnimationBackwards : MonoBehaviour {

    // Use this for initialization
    void Start () {
        // A negative speed runs the clip from its end toward its start, so it starts at its end.
        animation[animation.clip.name].speed = -1;
        animation[animation.clip.name].time = animation.clip.length;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
