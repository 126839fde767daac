/*
 * Base for one leaderboard backend. Leaderboard picks an instance with IsService, then
 * LeaderboardGetRequest or LeaderboardPostRequest checks login and asks the subclass factories for
 * a request object to run against the stored service. A read under Friends scope, and any post,
 * needs an authenticated service. When bForceLogin is set the service authenticates first;
 * otherwise the callback gets an error.
 */
using System;
using Arena.Services;
using System.Collections.Generic;

namespace Arena.Leaderboards
{
	public abstract class LeaderboardService
	{
		protected IService service;
		protected LeaderboardType type;

        /// <summary>
        /// Read by both request methods; when false, an unauthenticated request that needs login
        /// fails at once instead of starting authentication.
        /// </summary>
        protected bool bForceLogin;

        public abstract bool IsService(LeaderboardType type);
		
		protected abstract LeaderboardGetRequest CreateGetRequest(int requestId, ScoreBatch batch, GetScoreParameters param, Action<int, ScoreHolder[], String> callback);
		
		protected abstract LeaderboardPostRequest CreatePostRequest();
		
		public LeaderboardService(IService service, LeaderboardType type)
		{
			this.service = service;
			this.type = type;
		}

		public void LeaderboardGetRequest(int requestID, ScoreBatch batch, GetScoreParameters param, Action<int,ScoreHolder[],String> callback)
		{
			if(!service.isAuthenticated())
			{
				if(DoesRequestRequireLogin(param.userScope) && bForceLogin)
				{
					service.Authenticate(delegate(bool succes, string message) {
						if(succes)
						{
							CreateGetRequest(requestID, batch, param, callback).DoRequest(service);
						}
						else
						{
							// A failed login reports null score holders together with the
							// service's message.
							callback(requestID, null, message);
						}
					});
					return;
				}
				else if(DoesRequestRequireLogin(param.userScope))
				{
					callback(requestID, null, "Not logged in to the proper service!");
					return;
				}
			}
			
			// Reached when already authenticated or when the scope needs no login, for example a
			// Global read while logged out.
			CreateGetRequest(requestID, batch, param, callback).DoRequest(service);
		}

		public void LeaderboardPostRequest(int requestID, int score, String leaderboardID, Dictionary<string, object> extraData, Action<int,bool,string> callback)
		{
            if (!service.isAuthenticated())
            {
                // Unlike reads, every post needs login regardless of scope.
                if(bForceLogin)
                {
                    service.Authenticate(delegate(bool succes, string message)
                                         {
                        if(succes)
                        {
                            CreatePostRequest().SetRequiredVariables(requestID, score, leaderboardID, callback).SetExtraProperties(extraData).DoRequest(service);
                        }
                        else
                        {
                            callback(requestID, false, message);
                        }
                    });
                    return;
                }
                else
                {
                    callback(requestID, false, "Not logged in to the proper service!");
                    return;
                }
            }

			CreatePostRequest().SetRequiredVariables(requestID, score, leaderboardID, callback).SetExtraProperties(extraData).DoRequest(service);
		}
		
		public bool DoesRequestRequireLogin()
		{
			// Checks the Global scope, so with the rule below it returns false.
			return DoesRequestRequireLogin(UserScope.Global);
		}
		
		public bool DoesRequestRequireLogin(UserScope userScope)
		{
			return userScope == UserScope.Friends;
		}
		
		public IService CorrespondingService()
		{
			return service;
		}
	}
}
