// Stand-in for the Unity engine (UnityEngine): Random, a seeded generator so runs repeat.
namespace UnityEngine
{
	public static class Random
	{
		private static int _seed = 0;
		private static System.Random _generator = new System.Random(0);

		public static int seed
		{
			get { return _seed; }
			set
			{
				_seed = value;
				_generator = new System.Random(value);
			}
		}

		// 0 to 1, both ends included.
		public static float value
		{
			get { return (float)(_generator.Next(0, 16777217) / 16777216.0); }
		}

		// Float form: min and max both included.
		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		// Int form: max excluded (gives min when max <= min).
		public static int Range(int min, int max)
		{
			if (max <= min)
			{
				return min;
			}
			return _generator.Next(min, max);
		}
	}
}
