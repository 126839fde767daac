using UnityEngine;

/// <summary>
/// A sound-making object in the level: playAudio plays one of its clips through the AudioManager,
/// picked at random or in turn as PlayMode says (None always plays the first).
/// </summary>
public class InteractiveAudioObject : MonoBehaviour
{
	public AudioClip[] Sound;
	public SoundPlayMode PlayMode = SoundPlayMode.Random;
	public float Volume = 1f;

	int soundIndex = -1;

	public void playAudio()
	{
		if (Sound == null || Sound.Length == 0 || !SingletonMonoBehaviour<AudioManager>.Instance)
		{
			return;
		}
		if (PlayMode == SoundPlayMode.Random)
		{
			soundIndex = Random.Range(0, Sound.Length);
		}
		else if (PlayMode == SoundPlayMode.Sequential)
		{
			soundIndex = (soundIndex + 1) % Sound.Length;
		}
		int index = soundIndex < 0 ? 0 : soundIndex;
		SingletonMonoBehaviour<AudioManager>.Instance.Play(Sound[index], false, this, Volume);
	}
}
