using UnityEngine;

/// <summary>
/// Credits scene entry; switches the music track when the scene starts.
/// </summary>
public class Credits : MonoBehaviour {
	
    // Use this for initialization
    void Start () {
        MusicPlayer.Instance.loadMusic( MusicPlayer.MusicType.Credits );
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
