/*
 * Fetches a page of leaderboard scores from PlayerIO BigDB and turns the stored objects into a
 * sorted ScoreHolder array on the shared score batch. DoRequest picks the path. The friends scope
 * loads one object per friend ID. Other scopes load a range through a named score or date index,
 * connecting first when the service is offline. Both load callbacks build holders, flag the
 * current user's row and sort, then may chain a second key load for extra data, matched to holders
 * by position. Every path ends in FinishRequest, with a message string on failure.
 */
using UnityEngine;
using System.Collections.Generic;
using Arena.Services;
namespace Arena.Leaderboards
{
    public class PlayerIOLeaderboardGetRequest : LeaderboardGetRequest
    {
        /// <summary>
        /// Set on each DoRequest from the passed service, and every callback below reads it, so
        /// DoRequest must run first.
        /// </summary>
        private PlayerIOService ioService;
        private PlayerIOClient.DatabaseObject[] publicRequestObjects;
        public PlayerIOLeaderboardGetRequest(int requestId, ScoreBatch batch, GetScoreParameters param, System.Action<int, ScoreHolder[] , string > callback)
            : base(requestId, batch, param , callback)
        {
        }
        /// <summary>
        /// Expects a PlayerIOService, because the as-cast yields null for any other service type.
        /// </summary>
        public override void DoRequest(IService service)
        {
            ioService = service as PlayerIOService;

            if (param.userScope == UserScope.Friends)
            { // share in house friendscore/highscore list from facebook friends
                // The friend IDs are used as keys in the table named by leaderboardId, so each
                // friend's score object is looked up under that friend's ID. A null or empty ID
                // array ends the request with a message instead of querying.
                ioService.GetIDsForFriendRequest((string[] ids) =>
                {
                    if (ids != null && ids.Length > 0)
                        ioService.Client.BigDB.LoadKeys(param.leaderboardId, ids, new PlayerIOClient.Callback<PlayerIOClient.DatabaseObject[]>(FriendRequestCallback), new PlayerIOClient.Callback<PlayerIOClient.PlayerIOError>(FailedRequest));
                    else
                        FinishRequest("No Friends Found");
                });
            }
            else
            {
                // When not connected, PublicConnect is asked to connect. ServiceConnected then
                // resumes with PublicRequest or ends with the connection message.
                if (ioService.isConnected())
                    PublicRequest();
                else
                    ioService.PublicConnect(ServiceConnected);
            }
        }
        /// <summary>
        /// Only entries whose key resolves to a known Facebook user become holders. They take that
        /// user's ID and icon, while name and score come from the stored object. If bLoadExtraData
        /// is set but no holder was built, LoadExtraData ends the request with its no-extra-data
        /// message.
        /// </summary>
        private void FriendRequestCallback(PlayerIOClient.DatabaseObject[] resultobjects)
        {
            if (resultobjects != null && resultobjects.Length > 0)
            {
                List<ScoreHolder> holders = new List<ScoreHolder>();

                // wrap into readable form
                for (int i = 0; i < resultobjects.Length; i++)
                {
                    if (resultobjects[i] == null)//bigdb stores nulls for not-found values
                        continue;
                    Arena.Services.FacebookUser user = ioService.GetFacebookUsers(resultobjects[i].Key);
                    if (user != null)
                    {
                        ScoreHolder scoreHolder = new ScoreHolder(user.ID, resultobjects[i].GetString(Leaderboard.PlayerioDBIdentifierUsername), user.Icon, param.leaderboardId, resultobjects[i].GetInt(Leaderboard.PlayerioDBIdentifierScore),true);
                        // Compared with the service's own user so the player's row is flagged.
                        if (user.ID == ioService.User.ID)
                            scoreHolder.IsUser = true;
                        holders.Add(scoreHolder);
                    }
                }
                // The order comes from ScoreHolder's own comparison. LoadExtraData takes holders
                // from the front of this order, so sorting has to happen before it.
                holders.Sort();
                scoreBatch.ScoreHolders = holders.ToArray();

                if (param.bLoadExtraData)
                    LoadExtraData();
                else
                    FinishRequest();
            }
            else
                FinishRequest("No Objects Found");
        }
        /// <summary>
        /// AllTime reads through the score index between the best possible score and its negation.
        /// Other scopes read through the date index from now back to the start given by
        /// GetDateTimeScope. Both cap the count at maxSearchResults.
        /// </summary>
        private void PublicRequest()
        {
            if(param.timeScope == TimeScope.AllTime)
                ioService.Client.BigDB.LoadRange(param.leaderboardId, PellaLix.Instance.PlayerioIndexSortByScore, null,
                    Leaderboard.GetBestPossibleScore(), -Leaderboard.GetBestPossibleScore(), 
                    param.maxSearchResults, new PlayerIOClient.Callback<PlayerIOClient.DatabaseObject[]>(LoadRangeCallback), new PlayerIOClient.Callback<PlayerIOClient.PlayerIOError>(FailedRequest));
            else
                ioService.Client.BigDB.LoadRange(param.leaderboardId, PellaLix.Instance.PlayerioIndexSortByDate, null,
                System.DateTime.Now, GetDateTimeScope(),
                param.maxSearchResults, new PlayerIOClient.Callback<PlayerIOClient.DatabaseObject[]>(LoadRangeCallback), new PlayerIOClient.Callback<PlayerIOClient.PlayerIOError>(FailedRequest));
        }
        private void ServiceConnected(bool succes,string message)
        {
            if (succes)
                PublicRequest();
            else
                FinishRequest(message);
        }
        /// <summary>
        /// Week gives now minus seven days and Day gives now minus one day, so a Day request at
        /// noon reaches back to noon the previous day. Any other scope gives DateTime.MinValue.
        /// </summary>
        private System.DateTime GetDateTimeScope()
        {
            switch (param.timeScope)
            {
                case TimeScope.Week:
                    return System.DateTime.Now.AddDays(-7);
                case TimeScope.Day:
                    return System.DateTime.Now.AddDays(-1);
                case TimeScope.AllTime:
                default:
                    return System.DateTime.MinValue;
            }
        }
        /// <summary>
        /// Shared error callback for every BigDB call here; it ends the request with the error's
        /// message.
        /// </summary>
        private void FailedRequest(PlayerIOClient.PlayerIOError error)
        {
            FinishRequest(error.Message);
        }
        /// <summary>
        /// Unlike the friends path, the object key itself is the user ID. The icon URL is read only
        /// when that property exists and is otherwise left null.
        /// </summary>
        private void LoadRangeCallback(PlayerIOClient.DatabaseObject[] resultobjects)
        {
            if (resultobjects != null)
            {
                List<ScoreHolder> holders = new List<ScoreHolder>();
                FacebookUser user = ioService.User;
                        // wrap into readable form
                for (int i = 0; i < resultobjects.Length; i++)
                {
                    if (resultobjects[i] == null)//bigdb stores nulls for not-found values
                        continue;

                    string imageUrl = null;
                    if(resultobjects[i].Contains(Leaderboard.PlayerioDBIdentifierIconUrl))
                        imageUrl = resultobjects[i].GetString(Leaderboard.PlayerioDBIdentifierIconUrl);

                    ScoreHolder scoreHolder = new ScoreHolder(resultobjects[i].Key, resultobjects[i].GetString(Leaderboard.PlayerioDBIdentifierUsername), 
                        imageUrl, param.leaderboardId, resultobjects[i].GetInt(Leaderboard.PlayerioDBIdentifierScore), false);
                    // The null check lets loads without a signed-in user pass without flagging any
                    // row.
                    if (user != null && resultobjects[i].Key == user.ID)
                        scoreHolder.IsUser = true;
                    
                    holders.Add(scoreHolder);
                }
                holders.Sort();
                scoreBatch.ScoreHolders = holders.ToArray();

                // Extra data is requested only when at least one holder exists, so an empty result
                // still finishes with an empty array.
                if (param.bLoadExtraData && holders.Count > 0)
                    LoadExtraData();
                else
                    FinishRequest();
            }
            else
                FinishRequest("No Scores Found");
        }
        /// <summary>
        /// Builds one key per holder from the front of the sorted array, capped by
        /// maxExtraDataResults. With 25 holders and a cap of 10, keys are built for holders 0 to 9
        /// only. Each key is the holder's user ID followed by the extra-properties suffix, the same
        /// form the post request saves under.
        /// </summary>
        private void LoadExtraData()
        {
            int loadCount = Mathf.Min(scoreBatch.ScoreHolders.Length, param.maxExtraDataResults);

            string[] ids = new string[loadCount];
            for(int i = 0; i < loadCount; i++)
            {
                ids[i] = scoreBatch.ScoreHolders[i].UserID + Leaderboard.PlayerioDBExtraPropertiesKey;
            }
            if(ids.Length > 0)
                ioService.Client.BigDB.LoadKeys(param.leaderboardId, ids , new PlayerIOClient.Callback<PlayerIOClient.DatabaseObject[]>(ExtraDataRequestCallback), new PlayerIOClient.Callback<PlayerIOClient.PlayerIOError>(FailedRequest));
            else 
                FinishRequest("No Extra Data To Load");
        }
        /// <summary>
        /// Results are taken to line up with the requested keys by index, so resultObjects[i] fills
        /// ScoreHolders[i]. A null entry means that player has no extra object and is skipped.
        /// Every property of a found object is copied as extra data.
        /// </summary>
        private void ExtraDataRequestCallback( PlayerIOClient.DatabaseObject[] resultObjects)
        {
            for (int i = 0; i < resultObjects.Length; i++)
            {
                if (resultObjects[i] == null)
                    continue;
                foreach (string prop in resultObjects[i].Properties)
                {
                    scoreBatch.ScoreHolders[i].AddExtraData(prop, resultObjects[i].GetValue(prop));
                }
            }
            FinishRequest();
        }

    }

}
