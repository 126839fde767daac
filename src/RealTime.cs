using UnityEngine;

public class RealTime : MonoBehaviour
{
	public static float deltaTime;

	private float prevTimeSinceStartup;

	// Use this for initialization
	void Start ()
	{
		prevTimeSinceStartup = Time.realtimeSinceStartup;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Measured on the real clock, so it ignores Time.timeScale and keeps counting while
		// timeScale is 0.
		deltaTime = Time.realtimeSinceStartup - prevTimeSinceStartup;
		prevTimeSinceStartup = Time.realtimeSinceStartup;
	}
}
