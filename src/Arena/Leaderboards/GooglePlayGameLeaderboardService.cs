/*
 * Routes the GooglePlayGame leaderboard type to Google Play Games requests; the base class handles
 * login checks, then asks these factory methods for a get or post request to run.
 */
using System;
using Arena.Services;

namespace Arena.Leaderboards
{
	public class GooglePlayGameLeaderboardService : LeaderboardService
	{
		public GooglePlayGameLeaderboardService(IService service,LeaderboardType type) : base(service,type)
		{
		}
		
		public override bool IsService(LeaderboardType type)
		{
			return type == LeaderboardType.GooglePlayGame;
		}
		
		protected override LeaderboardGetRequest CreateGetRequest(int requestId, ScoreBatch batch, GetScoreParameters param, Action<int, ScoreHolder[], string> callback)
		{
			return new GooglePlayGameLeaderboardGetRequest(requestId, batch, param, callback);
		}
		
		protected override LeaderboardPostRequest CreatePostRequest()
		{
			return new GooglePlayGameLeaderboardPostRequest();
		}
	}
}
