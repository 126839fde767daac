/*
 * Plugs PlayerIO into the shared leaderboard service by acting as the factory for the get and post
 * request types defined alongside it.
 */
using Arena.Services;
namespace Arena.Leaderboards
{
    /// <summary>
    /// Handles only LeaderboardType.PellaLix and builds the PlayerIO get and post requests; every
    /// instance sets bForceLogin.
    /// </summary>
    public class PlayerIOLeaderboardService : LeaderboardService
    {
        public PlayerIOLeaderboardService(IService service, LeaderboardType type)
            : base(service,type)
        {
            bForceLogin = true;
        }
        public override bool IsService(LeaderboardType type)
        {
            switch (type)
            {
                case LeaderboardType.PellaLix:
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Each call builds a fresh request carrying the id, batch, parameters and callback, so
        /// requests share no per-request state.
        /// </summary>
        protected override LeaderboardGetRequest CreateGetRequest(int requestId, ScoreBatch batch, GetScoreParameters param, System.Action<int, ScoreHolder[], string> callback)
        {
            return new PlayerIOLeaderboardGetRequest(requestId, batch, param, callback);
        }

        protected override LeaderboardPostRequest CreatePostRequest()
        {
            return new PlayerIOLeaderboardPostRequest();
        }
    }
}
