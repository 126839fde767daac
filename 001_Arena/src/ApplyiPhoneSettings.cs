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
		// A timeout of 0 is SleepTimeout.NeverSleep, so the screen stays on. With all autorotation
		// turned off, the current orientation stays fixed.
		Screen.sleepTimeout = 0;
		Screen.autorotateToPortrait = false;
		Screen.autorotateToPortraitUpsideDown = false;
		Screen.autorotateToLandscapeLeft = false;
		Screen.autorotateToLandscapeRight = false;
	}
}
