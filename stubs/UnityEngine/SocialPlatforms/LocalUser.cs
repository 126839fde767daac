// Stand-in for the Unity engine (UnityEngine.SocialPlatforms.Impl): LocalUser, the player on this device.
using System;

namespace UnityEngine.SocialPlatforms.Impl
{
	public class LocalUser : ILocalUser
	{
		private string userId;
		private string name;
		private bool isAuthenticated;

		public LocalUser(string id, string userName)
		{
			userId = id;
			name = userName;
		}

		/// <summary>Asks the active platform to sign this user in.</summary>
		public void Authenticate(Action<bool> callback)
		{
			Social.Active.Authenticate(this, callback);
		}

		public bool authenticated
		{
			get { return isAuthenticated; }
		}

		public void SetAuthenticated(bool value)
		{
			isAuthenticated = value;
		}
	}
}
