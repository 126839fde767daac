using System;

namespace Arena.Services
{
	/// <summary>
	/// A sign-in service (Facebook, Google Play Games, Player.IO).
	/// </summary>
	public interface IService
	{
		bool IsService(Service service);

		Service ServiceType();

		void Authenticate(Action<bool, string> callback);

		void Invalidate();

		bool isAuthenticated();
	}
}
