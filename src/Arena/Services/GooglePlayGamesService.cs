/*
 * Adapts the game-services plugin to IService. The constructor initialises it with the configured
 * id and subscribes to its authentication success and failure events. Those events forward their
 * message to whichever callback the last Authenticate call stored.
 */
using System;

namespace Arena.Services
{
	public class GooglePlayGamesService : IService
	{
		public GooglePlayGamesService ()
		{
			PlayGameServices.init(PellaLix.Instance.GooglePlayGamesId, true, true, true);
			GPGManager.authenticationSucceededEvent += LoginSucceededEvent;
			GPGManager.authenticationFailedEvent += LoginFailedEvent;
		}

		#region IService implementation

		public bool IsService (Service service)
		{
			return service == Service.GooglePlayGame;
		}
		
		/// <summary>
		/// Only the most recent callback is kept, and events raised before any Authenticate call
		/// are dropped by the null checks below.
		/// </summary>
		private Action<bool,string> loginCallback;
		public void Authenticate (Action<bool, string> callback)
		{
			loginCallback = callback;
			PlayGameServices.authenticate();
		}

		public bool isAuthenticated ()
		{
			return PlayGameServices.isSignedIn();
		}

		public void Invalidate ()
		{
			PlayGameServices.signOut();
		}

		public Service ServiceType ()
		{
			return Service.GooglePlayGame;
		}
		
		
		public void LoginSucceededEvent( string succesMessage) {
			if(loginCallback != null) {
				loginCallback(true,succesMessage);
			}
		}
		
		public void LoginFailedEvent ( string failureMessage) {
			if(loginCallback != null) {
				loginCallback(false,failureMessage);
			}
		}
		
		#endregion
	}
}
