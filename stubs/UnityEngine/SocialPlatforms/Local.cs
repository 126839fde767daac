// Stand-in for the Unity engine (UnityEngine.SocialPlatforms): Local, the default platform that keeps everything in memory.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms.Impl;

namespace UnityEngine.SocialPlatforms
{
	/// <summary>
	/// The local user signs in at once. Progress and scores are kept for the process; reports and
	/// loads made before the user signs in fail (reports) or come back empty (loads).
	/// </summary>
	public class Local : ISocialPlatform
	{
		private LocalUser user = new LocalUser("0", "Local User");
		private List<Achievement> achievements = new List<Achievement>();

		public ILocalUser localUser
		{
			get { return user; }
		}

		public void Authenticate(ILocalUser who, Action<bool> callback)
		{
			LocalUser local = who as LocalUser;
			bool success = local == user;
			if (success)
			{
				user.SetAuthenticated(true);
			}
			if (callback != null)
			{
				callback(success);
			}
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			bool success = user.authenticated && !string.IsNullOrEmpty(achievementID);
			if (success)
			{
				Achievement stored = FindAchievement(achievementID);
				if (stored == null)
				{
					stored = new Achievement(achievementID, 0.0, DateTime.MinValue);
					achievements.Add(stored);
				}
				stored.percentCompleted = progress;
				stored.lastReportedDate = DateTime.Now;
			}
			if (callback != null)
			{
				callback(success);
			}
		}

		/// <summary>Copies of the reported achievements, so a change to one is only kept once reported.</summary>
		public void LoadAchievements(Action<IAchievement[]> callback)
		{
			IAchievement[] result = new IAchievement[user.authenticated ? achievements.Count : 0];
			for (int i = 0; i < result.Length; i++)
			{
				Achievement a = achievements[i];
				result[i] = new Achievement(a.id, a.percentCompleted, a.lastReportedDate);
			}
			if (callback != null)
			{
				callback(result);
			}
		}

		public IAchievement CreateAchievement()
		{
			return new Achievement();
		}

		private Achievement FindAchievement(string achievementID)
		{
			for (int i = 0; i < achievements.Count; i++)
			{
				if (achievements[i].id == achievementID)
				{
					return achievements[i];
				}
			}
			return null;
		}
	}
}
