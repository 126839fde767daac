// Stand-in for the Unity engine (UnityEngine.SocialPlatforms): ILocalUser, the player on this device.
using System;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
		bool authenticated { get; }
	}
}
