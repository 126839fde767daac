/*
 * Connects to the PlayerIO backend in one of two ways: through Facebook OAuth, which needs the
 * Facebook service to be logged in first, or anonymously with the configured public user id. Both
 * paths share one stored callback and one client field, and the success handlers record which path
 * was used. Only a Facebook-backed connection counts for isAuthenticated. It also turns the
 * Facebook friend list into keys for friend requests and resolves keys back to Facebook users.
 */
using PlayerIOClient;
using System;
using UnityEngine;
using System.Collections.Generic;

namespace Arena.Services {
	public class PlayerIOService : MonoBehaviour, IService
    {
        private FacebookService facebookService;
		/// <summary>
		/// True after an anonymous connect and false after a Facebook one; this is what separates
		/// isConnected from isAuthenticated.
		/// </summary>
		private bool bConnectedAsPublicID;
		private Client client;

        /// <summary>
        /// The component is added to the given GameObject, so its lifetime follows that object. The
        /// Facebook service must be supplied here because Authenticate, isAuthenticated and UserKey
        /// dereference it.
        /// </summary>
        public static PlayerIOService CreateIOService(GameObject gameObject, FacebookService facebookService) {          
			PlayerIOService service = gameObject.AddComponent<PlayerIOService>();
            service.InitializeService(facebookService);
			return service;
		}
        
        public void InitializeService (FacebookService facebookService)
        {
            this.facebookService = facebookService;
            PlayerIO.UnityInit(this);
        }

        #region IService implementation

		public bool IsService (Service service)
		{
            return service == Service.PlayerIO;
		}

        private Action<bool,string> loginCallback;
        public void Authenticate (Action<bool, string> callback)
        {
            loginCallback = callback;

            // Fails at once without touching PlayerIO. An existing Facebook-backed connection
            // reports success directly, while an anonymous one still runs the OAuth connect.
            if(!facebookService.isAuthenticated()) {
                callback(false,"Facebook Login Required!");
                return;
            } 

            if(!isAuthenticated()) {
                ConnectFacebook();
			} else {
                loginCallback(true,null);
            }
        }

        public void Invalidate ()
        {
			// Drops only the client reference; the public-id flag keeps its value until the next
			// successful connect.
			client = null;
        }
		
		#endregion	

        private void ConnectFacebook() {
            PlayerIO.QuickConnect.FacebookOAuthConnect(PellaLix.Instance.PlayerioGameID, facebookService.AuthToken, null, SuccesFacebookLoginCallback, FailureLoginCallback);

        }

        public void PublicConnect(Action<bool,string> callback) {

			// Any existing client, anonymous or Facebook-backed, is reported as success without a
			// new connect. The stored callback is replaced only when a connect is actually
			// started.
			if ( isConnected() || isAuthenticated()) {
				callback(true,null);
            } else {
                 loginCallback = callback;
		        PlayerIO.Connect( PellaLix.Instance.PlayerioGameID, PellaLix.Instance.PlayerioDefaultConnection, PellaLix.Instance.PlayerioDefaultUserId, null, null, SuccesLoginCallback, FailureLoginCallback);
            }	
        }
		
		private void FacebookDidAuthenticate( bool succes, string message) {
			if(succes) {
                ConnectFacebook();
			}
			else 
				loginCallback(succes,message);
		}
		
		
		private void SuccesLoginCallback(Client client) {
			bConnectedAsPublicID = true;
			this.client = client;
            
            loginCallback(true,null);
		}

        private void SuccesFacebookLoginCallback(Client client) {
            bConnectedAsPublicID = false;
            this.client = client;
            Debug.Log("PlayerIO Logged In Using Facebook");
            loginCallback(true,null);
		}

		private void FailureLoginCallback(PlayerIOError error) {
            Debug.Log (error.Message);
            loginCallback(false,error.Message);
		}
	    
		public bool isAuthenticated() {
			// Needs a client, obtained through Facebook rather than the public id, and a Facebook
			// session that is still logged in.
			return client != null && !bConnectedAsPublicID && facebookService.isAuthenticated();
		}

		public bool isConnected() {
			return client != null;
		}

        public string UserKey() {
            return facebookService.CurrentUser.ID;
        }

		public Client Client {
			get { return client; }
		}
        
        public Service ServiceType () {
            return Service.PlayerIO;
        }
        /// <summary>
        /// Friend IDs come first and the current user's own ID is appended last. For example, two
        /// friends give [f1, f2, me], and a failed request gives just [me].
        /// </summary>
        public void GetIDsForFriendRequest(Action<string[]> callback) {
            string[] friendKeys = null;

            facebookService.RequestFriendsList(delegate(bool succes, List<FacebookUser> list) {
                
                if(succes) {
                    friendKeys = new string[list.Count + 1];

                    for(int i = 0; i < list.Count; i ++) {
                        friendKeys[i] = list[i].ID;
                   }
                   friendKeys[friendKeys.Length -1] = facebookService.CurrentUser.ID;
                } else {
                    friendKeys = new string[1];
                    friendKeys[0] = facebookService.CurrentUser.ID;
                }
                callback(friendKeys);
            });
        }

        /// <summary>
        /// The current user's own key returns the current user directly. Other keys are matched by
        /// ID against the list handed to the friend-list callback, with null when nothing matches
        /// or the request fails.
        /// </summary>
        public FacebookUser GetFacebookUsers(string key) {
			
            FacebookUser user = null;
            if( key == facebookService.CurrentUser.ID) {
				user = facebookService.CurrentUser;
			} else {
                facebookService.RequestFriendsList( delegate(bool succes, List<FacebookUser> list) {
                    if(succes) {
                        foreach(FacebookUser u in list) {
                            if(key == u.ID) {
                                user = u;
                                break;
                            }
                        }
                    }
                });
			}

            return user;
        }

        public FacebookUser User {
            get { return facebookService.CurrentUser; } 
        }

		/// <summary>
		/// Unity calls this after each scene load, and PlayerIO's Unity initialisation is repeated
		/// with this component.
		/// </summary>
		void OnLevelWasLoaded(int level) {
            PlayerIO.UnityInit (this);
		}		
	}
}
