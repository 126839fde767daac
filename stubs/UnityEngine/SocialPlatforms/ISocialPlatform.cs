// Stand-in for the Unity engine (UnityEngine.SocialPlatforms): ISocialPlatform, what a social platform offers.
using System;

namespace UnityEngine.SocialPlatforms
{
	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void LoadAchievements(Action<IAchievement[]> callback);
		IAchievement CreateAchievement();
		void Authenticate(ILocalUser user, Action<bool> callback);
	}
}
