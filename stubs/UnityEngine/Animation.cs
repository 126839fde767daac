// Stand-in for the Unity engine (UnityEngine): Animation, plays named clips for their length in game time.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animation : Behaviour, IEnumerable
	{
		// Serialized state (Resources JSON fills these): the default clip and the clip list.
		public AnimationClip clip;
		public AnimationClip[] clips = new AnimationClip[0];
		public bool playAutomatically = true;
		public WrapMode wrapMode = WrapMode.Default;

		// Runtime state. _owner guards against a field-by-field copy sharing another Animation's states.
		[System.NonSerialized]
		private Animation _owner;
		[System.NonSerialized]
		private List<AnimationState> _states;
		[System.NonSerialized]
		private List<AnimationState> _queue;
		[System.NonSerialized]
		private bool _syncing;

		// Unity starts the default clip when the object comes to life.
		private void Start()
		{
			if (playAutomatically && clip != null)
			{
				Play();
			}
		}

		public AnimationState this[string name]
		{
			get
			{
				Sync();
				return Find(name);
			}
		}

		public bool isPlaying
		{
			get
			{
				Sync();
				for (int i = 0; i < _states.Count; i++)
				{
					if (_states[i].Playing)
					{
						return true;
					}
				}
				return false;
			}
		}

		public bool IsPlaying(string name)
		{
			Sync();
			AnimationState state = Find(name);
			return state != null && state.Playing;
		}

		public bool Play()
		{
			if (clip == null)
			{
				return false;
			}
			Sync();
			if (Find(clip.name) == null)
			{
				AddClip(clip, clip.name);
			}
			return Play(clip.name, PlayMode.StopSameLayer);
		}

		public bool Play(string animation)
		{
			return Play(animation, PlayMode.StopSameLayer);
		}

		public bool Play(string animation, PlayMode mode)
		{
			Sync();
			AnimationState state = Find(animation);
			if (state == null)
			{
				Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
				return false;
			}
			StopOthers(state);
			_queue.Clear();
			StartState(state);
			return true;
		}

		public bool Play(string animation, AnimationPlayMode mode)
		{
			Sync();
			AnimationState state = Find(animation);
			if (state == null)
			{
				return false;
			}
			if (mode == AnimationPlayMode.Queue)
			{
				QueueState(state);
				return true;
			}
			if (mode == AnimationPlayMode.Stop)
			{
				StopOthers(state);
				_queue.Clear();
			}
			StartState(state);
			return true;
		}

		public void CrossFade(string animation)
		{
			CrossFade(animation, 0.3f, PlayMode.StopSameLayer);
		}

		public void CrossFade(string animation, float fadeLength)
		{
			CrossFade(animation, fadeLength, PlayMode.StopSameLayer);
		}

		// No blending is computed: the clip starts at once and the others stop.
		public void CrossFade(string animation, float fadeLength, PlayMode mode)
		{
			Play(animation, mode);
		}

		public AnimationState CrossFadeQueued(string animation, float fadeLength)
		{
			return CrossFadeQueued(animation, fadeLength, QueueMode.CompleteOthers);
		}

		public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue)
		{
			Sync();
			AnimationState state = Find(animation);
			if (state == null)
			{
				return null;
			}
			if (queue == QueueMode.PlayNow)
			{
				StartState(state);
			}
			else
			{
				QueueState(state);
			}
			return state;
		}

		public void Stop()
		{
			Sync();
			for (int i = 0; i < _states.Count; i++)
			{
				_states[i].StopNow();
			}
			_queue.Clear();
		}

		public void Stop(string name)
		{
			Sync();
			AnimationState state = Find(name);
			if (state != null)
			{
				state.StopNow();
			}
			_queue.Remove(state);
		}

		// Applies the current states to the object; nothing is drawn, so only time is brought up to date.
		public void Sample()
		{
			Sync();
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			if (clip == null)
			{
				return;
			}
			Sync();
			AnimationState state = Find(newName);
			if (state != null)
			{
				_states.Remove(state);
			}
			_states.Add(new AnimationState(this, clip, newName));
		}

		public AnimationClip GetClip(string name)
		{
			Sync();
			AnimationState state = Find(name);
			return state != null ? state.clip : null;
		}

		public IEnumerator GetEnumerator()
		{
			Sync();
			return new List<AnimationState>(_states).GetEnumerator();
		}

		// Brings every state up to the current game time and starts queued clips when the others end.
		internal void Sync()
		{
			if (_syncing)
			{
				return;
			}
			_syncing = true;
			EnsureStates();
			float now = Time.time;
			for (int i = 0; i < _states.Count; i++)
			{
				_states[i].Advance(now);
			}
			while (_queue.Count > 0)
			{
				float start = -1f;
				bool busy = false;
				for (int i = 0; i < _states.Count; i++)
				{
					if (_states[i].Playing)
					{
						busy = true;
						break;
					}
					if (_states[i].finishedAt > start)
					{
						start = _states[i].finishedAt;
					}
				}
				if (busy)
				{
					break;
				}
				AnimationState next = _queue[0];
				_queue.RemoveAt(0);
				next.StartAt(start >= 0f ? start : now, now);
			}
			_syncing = false;
		}

		private void EnsureStates()
		{
			if (_owner != this || _states == null)
			{
				_owner = this;
				_states = new List<AnimationState>();
				_queue = new List<AnimationState>();
			}
			if (clips != null)
			{
				for (int i = 0; i < clips.Length; i++)
				{
					AddIfMissing(clips[i]);
				}
			}
			AddIfMissing(clip);
		}

		private void AddIfMissing(AnimationClip c)
		{
			if (c == null)
			{
				return;
			}
			for (int i = 0; i < _states.Count; i++)
			{
				if (_states[i].clip == c)
				{
					return;
				}
			}
			if (Find(c.name) == null)
			{
				_states.Add(new AnimationState(this, c, c.name));
			}
		}

		private AnimationState Find(string name)
		{
			for (int i = 0; i < _states.Count; i++)
			{
				if (_states[i].name == name)
				{
					return _states[i];
				}
			}
			return null;
		}

		private void StopOthers(AnimationState keep)
		{
			for (int i = 0; i < _states.Count; i++)
			{
				if (_states[i] != keep && _states[i].Playing)
				{
					_states[i].StopNow();
				}
			}
		}

		// A clip that is already playing keeps its time, as in Unity.
		private void StartState(AnimationState state)
		{
			if (!state.Playing)
			{
				state.Start(Time.time);
			}
		}

		private void QueueState(AnimationState state)
		{
			if (_queue.Count == 0 && !isPlaying)
			{
				// Nothing to wait for: the clip starts now, not at an older end.
				for (int i = 0; i < _states.Count; i++)
				{
					_states[i].finishedAt = -1f;
				}
			}
			_queue.Add(state);
			Sync();
		}
	}
}
