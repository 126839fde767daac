// Stand-in for the Unity engine (UnityEngine): AnimationCurve, keys evaluated by Hermite interpolation.
using System;

namespace UnityEngine
{
	[Serializable]
	public class AnimationCurve
	{
		[SerializeField]
		private Keyframe[] m_Keys;

		// Sorted copy of m_Keys; rebuilt when m_Keys is replaced (e.g. by the Resources loader).
		[NonSerialized]
		private Keyframe[] _sorted;
		[NonSerialized]
		private Keyframe[] _sortedFrom;

		public AnimationCurve()
		{
			m_Keys = new Keyframe[0];
		}

		public AnimationCurve(params Keyframe[] keys)
		{
			this.keys = keys;
		}

		public Keyframe[] keys
		{
			get { return (Keyframe[])Sorted().Clone(); }
			set
			{
				m_Keys = value == null ? new Keyframe[0] : (Keyframe[])value.Clone();
				_sortedFrom = null;
			}
		}

		public int length
		{
			get { return Sorted().Length; }
		}

		public Keyframe this[int index]
		{
			get { return Sorted()[index]; }
		}

		public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, 0f), new Keyframe(timeEnd, valueEnd, 0f, 0f));
		}

		public float Evaluate(float time)
		{
			Keyframe[] k = Sorted();
			if (k.Length == 0)
			{
				return 0f;
			}
			// Times outside the keys always give the end values: this stub has no preWrapMode or
			// postWrapMode, while Unity's curves can also loop or ping-pong there.
			if (k.Length == 1 || time <= k[0].time)
			{
				return k[0].value;
			}
			int last = k.Length - 1;
			if (time >= k[last].time)
			{
				return k[last].value;
			}
			int i = 0;
			while (i < last - 1 && time >= k[i + 1].time)
			{
				i++;
			}
			Keyframe a = k[i];
			Keyframe b = k[i + 1];
			float dt = b.time - a.time;
			if (dt <= 0f)
			{
				return b.value;
			}
			if (float.IsInfinity(a.outTangent) || float.IsInfinity(b.inTangent))
			{
				return a.value;
			}
			float s = (time - a.time) / dt;
			float s2 = s * s;
			float s3 = s2 * s;
			float h00 = 2f * s3 - 3f * s2 + 1f;
			float h10 = s3 - 2f * s2 + s;
			float h01 = -2f * s3 + 3f * s2;
			float h11 = s3 - s2;
			return h00 * a.value + h10 * dt * a.outTangent + h01 * b.value + h11 * dt * b.inTangent;
		}

		private Keyframe[] Sorted()
		{
			if (m_Keys == null)
			{
				m_Keys = new Keyframe[0];
			}
			if (_sortedFrom != m_Keys || _sorted == null)
			{
				Keyframe[] copy = (Keyframe[])m_Keys.Clone();
				// Insertion sort by time keeps equal times in their given order.
				for (int i = 1; i < copy.Length; i++)
				{
					Keyframe key = copy[i];
					int j = i - 1;
					while (j >= 0 && copy[j].time > key.time)
					{
						copy[j + 1] = copy[j];
						j--;
					}
					copy[j + 1] = key;
				}
				_sorted = copy;
				_sortedFrom = m_Keys;
			}
			return _sorted;
		}
	}
}
