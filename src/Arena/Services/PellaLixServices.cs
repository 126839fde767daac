/*
 * Builds the three service adapters and looks them up by Service kind; Initialize must run before
 * GetService.
 */
using UnityEngine;

namespace Arena.Services
{
	public enum Service {
		PlayerIO,
		Facebook,
		GooglePlayGame,
		Dummy
	};
	
	public class PellaLixServices : MonoBehaviour
	{
		IService[] services;
		
		public PellaLixServices () {}
		
		public void Initialize() {	
			FacebookService faceBook = new FacebookService();
			GooglePlayGamesService googlePlayGamesService = new GooglePlayGamesService();
			// Facebook is built first because the PlayerIO component is handed it and checks its
			// login before its own.
			PlayerIOService playerIOService = PlayerIOService.CreateIOService(gameObject, faceBook);

			services = new IService[] {faceBook, googlePlayGamesService, playerIOService};
		}
		
		/// <summary>
		/// Returns the first adapter in array order whose IsService accepts the kind, or null when
		/// none does.
		/// </summary>
		public IService GetService( Service serviceType) {
			
			for(int i=0; i < services.Length; i++) {
				if(services[i].IsService( serviceType))
					return services[i];
			}
			return null;
		}
		
	}
}
