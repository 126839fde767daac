// Stand-in for the Unity engine (UnityEngine): AnimationState, the playback state of one clip of an Animation.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationState
	{
		private Animation _owner;
		private AnimationClip _clip;
		private string _name;
		private float _time;
		private float _speed = 1f;
		private bool _enabled;
		private WrapMode _wrapMode = WrapMode.Default;
		// Game time up to which _time has been advanced.
		private float _syncedTo;
		// Game time at which the state last ran to its end (for queued clips).
		internal float finishedAt = -1f;
		private List<Transform> _mixingTransforms = new List<Transform>();

		internal AnimationState(Animation owner, AnimationClip clip, string name)
		{
			_owner = owner;
			_clip = clip;
			_name = name;
			_syncedTo = Time.time;
		}

		public AnimationClip clip { get { return _clip; } }

		public string name
		{
			get { return _name; }
			set { _name = value; }
		}

		public float length { get { return _clip != null ? _clip.length : 0f; } }

		public float time
		{
			get
			{
				_owner.Sync();
				return _time;
			}
			set
			{
				_owner.Sync();
				_time = value;
			}
		}

		public float normalizedTime
		{
			get
			{
				float l = length;
				return l > 0f ? time / l : 0f;
			}
			set
			{
				time = value * length;
			}
		}

		public float speed
		{
			get { return _speed; }
			set
			{
				_owner.Sync();
				_speed = value;
			}
		}

		public WrapMode wrapMode
		{
			get
			{
				if (_wrapMode != WrapMode.Default)
				{
					return _wrapMode;
				}
				if (_clip != null && _clip.wrapMode != WrapMode.Default)
				{
					return _clip.wrapMode;
				}
				return _owner.wrapMode;
			}
			set { _wrapMode = value; }
		}

		/// <summary>
		/// The transform is only recorded, recursive is ignored and nothing reads the list, so the
		/// clip still drives the whole object; in Unity a mixing transform limits the clip to that
		/// transform (and its children when recursive).
		/// </summary>
		public void AddMixingTransform(Transform mix, bool recursive)
		{
			if (!_mixingTransforms.Contains(mix))
			{
				_mixingTransforms.Add(mix);
			}
		}

		internal bool Playing { get { return _enabled; } }

		internal void Start(float now)
		{
			_enabled = true;
			_syncedTo = now;
			finishedAt = -1f;
		}

		internal void StartAt(float start, float now)
		{
			_enabled = true;
			_time = 0f;
			_syncedTo = start;
			finishedAt = -1f;
			Advance(now);
		}

		internal void StopNow()
		{
			if (_enabled)
			{
				finishedAt = Time.time;
			}
			_enabled = false;
			_time = 0f;
			_syncedTo = Time.time;
		}

		// Moves the clip forward to game time 'now'; a clip that does not loop stops at its end.
		internal void Advance(float now)
		{
			float dt = now - _syncedTo;
			if (!_enabled)
			{
				_syncedTo = now;
				return;
			}
			if (dt <= 0f)
			{
				return;
			}
			float from = _syncedTo;
			_syncedTo = now;
			if (_speed == 0f)
			{
				return;
			}
			_time += dt * _speed;
			WrapMode mode = wrapMode;
			if (mode == WrapMode.Loop || mode == WrapMode.PingPong)
			{
				return;
			}
			float l = length;
			if (mode == WrapMode.ClampForever)
			{
				_time = Mathf.Clamp(_time, 0f, l);
				return;
			}
			if (_speed > 0f && _time >= l)
			{
				finishedAt = now - (_time - l) / _speed;
			}
			else if (_speed < 0f && _time <= 0f)
			{
				finishedAt = now - _time / _speed;
			}
			else
			{
				return;
			}
			if (finishedAt < from)
			{
				finishedAt = from;
			}
			_enabled = false;
			_time = 0f;
		}
	}
}
