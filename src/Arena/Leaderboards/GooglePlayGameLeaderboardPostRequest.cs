/*
 * Posts a score to Google Play Games by listening on the static submit events. It detaches from
 * them in FinishRequest, which both success and failure reach.
 */
using Arena.Services;
using System.Collections.Generic;

namespace Arena.Leaderboards
{
	public class GooglePlayGameLeaderboardPostRequest : LeaderboardPostRequest
	{
		public override void DoRequest (IService service)
		{
			GPGManager.submitScoreSucceededEvent += SubmitSuccesEvent;
			GPGManager.submitScoreFailedEvent += SubmitFailedEvent;

			PlayGameServices.submitScore(this.leaderboardID, this.score);
		}

		private void SubmitFailedEvent(string leaderboardId, string errorMessage)
		{
			// The message is the leaderboard id, a space, then the error text.
			this.FinishRequestUnSuccesfull(leaderboardId + " " + errorMessage);
		}

		private void SubmitSuccesEvent(string leaderboardId, Dictionary<string, object> scoreReport)
		{
			this.FinishRequestSuccesfull();
		}

		protected override void FinishRequest (bool succes, string message)
		{
			GPGManager.submitScoreSucceededEvent -= SubmitSuccesEvent;
			GPGManager.submitScoreFailedEvent -= SubmitFailedEvent;
			
			base.FinishRequest(succes, message);
		}
	}
}
