// Stand-in for the Unity engine (UnityEngine): AudioSource, plays a clip for its length (unscaled simulated time).
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		// Serialized state (Resources JSON fills these).
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool playOnAwake = true;
		public bool bypassEffects;

		// Playback runs on Time.realtimeSinceStartup: Unity's audio does not follow Time.timeScale.
		[System.NonSerialized]
		private bool _playing;
		[System.NonSerialized]
		private bool _paused;
		[System.NonSerialized]
		private float _position;
		[System.NonSerialized]
		private float _syncedTo;

		private void Awake()
		{
			if (playOnAwake && clip != null)
			{
				Play();
			}
		}

		public bool isPlaying
		{
			get
			{
				Sync();
				return _playing && !_paused;
			}
		}

		public void Play()
		{
			Play(0UL);
		}

		// Delay in samples at 44.1 kHz, as Unity 4's Play(ulong).
		public void Play(ulong delay)
		{
			Sync();
			float now = Time.realtimeSinceStartup;
			if (_playing && _paused)
			{
				_paused = false;
				_syncedTo = now;
				return;
			}
			_playing = clip != null;
			_paused = false;
			_position = 0f;
			_syncedTo = now + delay / 44100f;
		}

		public void Stop()
		{
			_playing = false;
			_paused = false;
			_position = 0f;
		}

		public void Pause()
		{
			Sync();
			if (_playing)
			{
				_paused = true;
			}
		}

		// Moves the play position on to now; a clip that does not loop stops at its end.
		private void Sync()
		{
			float now = Time.realtimeSinceStartup;
			if (!_playing || _paused || now <= _syncedTo)
			{
				if (!_playing || _paused)
				{
					_syncedTo = now;
				}
				return;
			}
			if (clip == null)
			{
				_playing = false;
				_position = 0f;
				return;
			}
			_position += (now - _syncedTo) * pitch;
			_syncedTo = now;
			float length = clip.length;
			if (loop)
			{
				_position = length > 0f ? Mathf.Repeat(_position, length) : 0f;
			}
			else if (_position >= length || _position < 0f)
			{
				_playing = false;
				_position = 0f;
			}
		}
	}
}
