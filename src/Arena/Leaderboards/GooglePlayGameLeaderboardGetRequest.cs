/*
 * Reads scores from Google Play Games through the static GPGManager events. DoRequest subscribes
 * its handlers and starts the load. A handler then turns the result into ScoreHolders or an error
 * message, and the FinishRequest override unsubscribes before reporting.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Arena.Services;

namespace Arena.Leaderboards
{
	public class GooglePlayGameLeaderboardGetRequest : LeaderboardGetRequest
	{
		public GooglePlayGameLeaderboardGetRequest (int requestId, ScoreBatch batch, GetScoreParameters param, Action<int, ScoreHolder[], string> callback) : base(requestId, batch, param, callback)
		{
		}

		public override void DoRequest (IService service)
		{
			GPGManager.loadScoresSucceededEvent += ScoresLoadedEvent;
			GPGManager.loadScoresFailedEvent += ScoresFailedEvent;
			// The third argument asks for the social list when the user scope is Friends.
			PlayGameServices.loadScoresForLeaderboard(this.param.leaderboardId, this.GetLeaderboardTimeScope(),this.IsSocialRequest(), false);
		}
		
		private void ScoresLoadedEvent(List<GPGScore> scores)
		{
			List<ScoreHolder> holders = new List<ScoreHolder>();
			
			for (int i = 0; i < scores.Count; i++)
			{
				// Scores are cast to int, and every holder is flagged as a friend exactly when
				// this is a friends request.
				ScoreHolder holder = new ScoreHolder(scores[i].playerId, scores[i].displayName, scores[i].avatarUrl, scores[i].leaderboardId, (int)scores[i].value, IsSocialRequest());
				holders.Add(holder);
			}
			this.scoreBatch.ScoreHolders = holders.ToArray();
			
			this.FinishRequest();
		}
		
		private void ScoresFailedEvent(string leaderboardId, string errorMessage)
		{
			this.FinishRequest(leaderboardId + " " + errorMessage);
		}
		
		private GPGLeaderboardTimeScope GetLeaderboardTimeScope()
		{
			switch(this.param.timeScope)
			{
			case TimeScope.AllTime:
				return GPGLeaderboardTimeScope.AllTime;
				
			case TimeScope.Week:
				return GPGLeaderboardTimeScope.ThisWeek;
				
			case TimeScope.Day:
				return GPGLeaderboardTimeScope.Today;
				
			// Any other time scope falls back to all time.
			default:
				return GPGLeaderboardTimeScope.AllTime;
			}
		}
		
		private bool IsSocialRequest()
		{
			return this.param.userScope == UserScope.Friends;
		}
		
		protected override void FinishRequest (string message)
		{
			// The parameterless FinishRequest also lands here through the virtual call, so both
			// outcomes detach the handlers.
			GPGManager.loadScoresSucceededEvent -= ScoresLoadedEvent;
			GPGManager.loadScoresFailedEvent -= ScoresFailedEvent;
			
			base.FinishRequest (message);
		}
	}
}
