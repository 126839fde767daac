/*
 * Base for one score post, configured by chained setters and reporting success or failure with the
 * request id through a single callback.
 */
using System;
using System.Collections.Generic;
using Arena.Services;

namespace Arena.Leaderboards
{
	public abstract class LeaderboardPostRequest
	{
		private int requestID;
		protected String leaderboardID;
		protected int score;
		private Action<int,bool,string> callback;
        protected Dictionary<string,object> extraProperties;

		/// <summary>
		/// Must run before DoRequest, since it sets the callback, and before SetExtraProperties,
		/// since it resets the extra properties to an empty dictionary.
		/// </summary>
		public LeaderboardPostRequest SetRequiredVariables(int requestID, int score, String leaderboardID, Action<int, bool, String> callback)
		{
			this.requestID = requestID;
			this.leaderboardID = leaderboardID;
			this.score = score;
			this.callback = callback;
            this.extraProperties = new Dictionary<string, object>();
			return this;
		}

        public LeaderboardPostRequest SetExtraProperties(Dictionary<string, object> properties)
        {
            // A null argument keeps the empty dictionary rather than clearing it.
            if (properties != null)
            {
                this.extraProperties = properties;
            }
            return this;
        }

		public abstract void DoRequest(IService service);
		
		protected void FinishRequestSuccesfull()
		{
			this.FinishRequest(true,null);
		}
		
		protected void FinishRequestUnSuccesfull(String message)
		{
			this.FinishRequest(false, message);
		}
		
		protected virtual void FinishRequest(bool succes, String message)
		{
			callback(requestID, succes, message);
		}
    }
}
