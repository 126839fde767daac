// Stand-in for the Unity engine (UnityEngine): Social, the front of the active social platform (a local one by default).
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Social
	{
		private static ISocialPlatform active;

		public static ISocialPlatform Active
		{
			get
			{
				if (active == null)
				{
					active = new Local();
				}
				return active;
			}
			set { active = value; }
		}

		public static ILocalUser localUser
		{
			get { return Active.localUser; }
		}

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Active.ReportProgress(achievementID, progress, callback);
		}

		public static void LoadAchievements(Action<IAchievement[]> callback)
		{
			Active.LoadAchievements(callback);
		}

		public static IAchievement CreateAchievement()
		{
			return Active.CreateAchievement();
		}

		/// <summary>Host side: a fresh local platform, nobody signed in, nothing reported.</summary>
		public static void Reset()
		{
			active = new Local();
		}
	}
}
