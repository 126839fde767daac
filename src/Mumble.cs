using UnityEngine;

/// <summary>
/// A character's voice while a line is on screen: short clips played one after another at a
/// pitch picked between MinPitch and MaxPitch.
/// </summary>
public class Mumble : MonoBehaviour
{
	public AudioClip[] Clips;
	public float MinPitch = 0.9f;
	public float MaxPitch = 1.1f;
	public float Volume = 1f;

	public AudioClip GetClip()
	{
		if (Clips == null || Clips.Length == 0)
		{
			return null;
		}
		return Clips[Random.Range(0, Clips.Length)];
	}

	public float GetPitch()
	{
		return Random.Range(MinPitch, MaxPitch);
	}
}
