/*
 * Base for one leaderboard read: it keeps the request id, parameters, target batch and callback. A
 * subclass's DoRequest fills the batch's ScoreHolders before calling FinishRequest, which hands
 * them to the callback.
 */
using System;
using Arena.Services;

namespace Arena.Leaderboards
{
    public abstract class LeaderboardGetRequest
	{
		private int requestId;
		protected GetScoreParameters param;
		protected ScoreBatch scoreBatch;
		private Action<int,ScoreHolder[],string> callback;
		
        public LeaderboardGetRequest(int requestId, ScoreBatch batch, GetScoreParameters param,  Action<int, ScoreHolder[],String> callback)
		{
			this.requestId = requestId;
			this.param = param;
			this.scoreBatch = batch;
			this.callback = callback;
		}
		
        public abstract void DoRequest(IService service);

		
		protected virtual void FinishRequest()
		{
			FinishRequest(null);
		}
		
		protected virtual void FinishRequest(String message)
		{
			callback(requestId, this.scoreBatch.ScoreHolders, message);
		}
	}
}
