using UnityEngine;

public class ApplyiPhoneSettings : MonoBehaviour {

	// Use this for initialization
	void Start () {
        LockPhoneSettings();
	}

    /// <summary>
    /// Applies the settings again after every scene load.
    /// </summary>
    void OnLevelWasLoaded(int level)
    {
        LockPhoneSettings();
    }

	private void LockPhoneSettings()
	{
		// NeverSleep keeps the screen on. With all autorotation turned off, the current orientation
		// stays fixed.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		Screen.autorotateToPortrait = false;
		Screen.autorotateToPortraitUpsideDown = false;
		Screen.autorotateToLandscapeLeft = false;
		Screen.autorotateToLandscapeRight = false;
	}
}
