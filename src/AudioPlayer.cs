using UnityEngine;

/// <summary>
/// One slot of AudioManager's pool: plays one clip at a time through the AudioSource on its
/// object, for a sender that can later stop, pause or query it. A paused player still holds its
/// clip and sender; a stopped one, or one whose clip ran out, holds nothing and is free.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class AudioPlayer : MonoBehaviour
{
	AudioSource _source;
	Object _sender;
	bool _paused;

	AudioSource source
	{
		get
		{
			if (_source == null)
			{
				_source = audio;
				if (_source == null)
				{
					_source = gameObject.AddComponent<AudioSource>();
				}
			}
			return _source;
		}
	}

	public void Play(AudioClip clip, bool looping, Object sender, float volume)
	{
		_sender = sender;
		_paused = false;
		source.clip = clip;
		source.loop = looping;
		source.volume = volume;
		source.pitch = 1f;
		source.Play();
	}

	public void Stop()
	{
		source.Stop();
		source.clip = null;
		_sender = null;
		_paused = false;
	}

	public void Pause()
	{
		if (IsPlaying())
		{
			source.Pause();
			_paused = true;
		}
	}

	public void Resume()
	{
		if (_paused)
		{
			_paused = false;
			// Play on a paused source carries on from where it was paused.
			source.Play();
		}
	}

	public bool IsPlaying()
	{
		return !_paused && source.clip != null && source.isPlaying;
	}

	/// <summary>
	/// True while this player holds clip, playing or paused.
	/// </summary>
	public bool IsPlaying(AudioClip clip)
	{
		return clip != null && source.clip == clip && (IsPlaying() || _paused);
	}

	public bool IsPaused()
	{
		return _paused;
	}

	public bool IsPlayingFor(Object sender)
	{
		return (IsPlaying() || _paused) && _sender == sender;
	}

	public void SetPitch(float pitch)
	{
		source.pitch = pitch;
	}

	public void SetVolume(float volume)
	{
		source.volume = volume;
	}
}
