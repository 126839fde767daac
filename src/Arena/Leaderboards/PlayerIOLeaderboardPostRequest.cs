/*
 * Submits the current user's score to a PlayerIO BigDB table named by leaderboardID, keyed by the
 * user's ID. DoRequest loads or creates that object. The callback writes score, date and username
 * only when Leaderboard.ShouldReplaceScore accepts the new score. Without extra properties the
 * score object is saved alone. With them, a second object keyed by user ID plus the
 * extra-properties suffix is loaded or created, filled, and saved together with the held score
 * object in one SaveChanges call.
 */
using UnityEngine;
using System.Collections.Generic;
using Arena.Services;
namespace Arena.Leaderboards
{
    public class PlayerIOLeaderboardPostRequest : LeaderboardPostRequest
    {
        private PlayerIOService ioService;
        /// <summary>
        /// Holds the updated score object between LoadOrCreateCallback and ExtraDataCallback so
        /// both can be saved together; it is cleared once that save is issued.
        /// </summary>
        private PlayerIOClient.DatabaseObject scoreObject;
        public PlayerIOLeaderboardPostRequest()
        {
        }

        public override void DoRequest(IService service)
        {
            ioService = service as PlayerIOService;

            ioService.Client.BigDB.LoadOrCreate(leaderboardID, ioService.User.ID, new PlayerIOClient.Callback<PlayerIOClient.DatabaseObject>(LoadOrCreateCallback), new PlayerIOClient.Callback<PlayerIOClient.PlayerIOError>(FailedCallback));
        }

        public void LoadOrCreateCallback(PlayerIOClient.DatabaseObject resultObject)
        {
            // A freshly created object has no score property, so the comparison starts from the
            // worst possible score.
            int currentScore = Leaderboard.WorstPossibleScore();

            if (resultObject.Contains(Leaderboard.PlayerioDBIdentifierScore))
                currentScore = resultObject.GetInt(Leaderboard.PlayerioDBIdentifierScore);

            // When the stored score is kept, nothing is written and the request still reports
            // success.
            if (Leaderboard.ShouldReplaceScore(currentScore, score))
            {
                resultObject.Set(Leaderboard.PlayerioDBIdentifierScore, score);
                resultObject.Set(Leaderboard.PlayerioDBIdentifierDate, System.DateTime.Now);
                resultObject.Set(Leaderboard.PlayerioDBIdentifierUsername, ioService.User.Name);
                if (extraProperties.Count > 0)
                {
                    scoreObject = resultObject;
                    StoreExtraProperties();
                }
                else
                    ioService.Client.BigDB.SaveChanges(false, false, new PlayerIOClient.DatabaseObject[] { resultObject }, SuccesCallback, FailedCallback);

            }
            else
                FinishRequestSuccesfull();
        }
        private void StoreExtraProperties()
        {
            ioService.Client.BigDB.LoadOrCreate(leaderboardID, ioService.User.ID + Leaderboard.PlayerioDBExtraPropertiesKey, new PlayerIOClient.Callback<PlayerIOClient.DatabaseObject>(ExtraDataCallback), new PlayerIOClient.Callback<PlayerIOClient.PlayerIOError>(FailedCallback));
        }
        /// <summary>
        /// Saves the score and extra objects in a single SaveChanges call. A failure in this load
        /// or in the save goes to FailedCallback.
        /// </summary>
        private void ExtraDataCallback(PlayerIOClient.DatabaseObject resultObject)
        {
            AddExtraPropertiesToDatabaseObject(resultObject);
            ioService.Client.BigDB.SaveChanges(false, false, new PlayerIOClient.DatabaseObject[] { scoreObject, resultObject }, SuccesCallback, FailedCallback);
            scoreObject = null;
        }
        /// <summary>
        /// Picks the Set overload that matches each value's runtime type. Anything not listed is
        /// cast to string, so values must be one of these types or a string, or the cast throws
        /// InvalidCastException.
        /// </summary>
        private void AddExtraPropertiesToDatabaseObject(PlayerIOClient.DatabaseObject dbObject)
        {
            foreach (KeyValuePair<string, object> p in extraProperties)
            {
                if (p.Value is int)
                    dbObject.Set(p.Key, (int)p.Value);
                else if (p.Value is uint)
                    dbObject.Set(p.Key, (uint)p.Value);
                else if (p.Value is long)
                    dbObject.Set(p.Key, (long)p.Value);
                else if (p.Value is double)
                    dbObject.Set(p.Key, (double)p.Value);
                else if (p.Value is float)
                    dbObject.Set(p.Key, (float)p.Value);
                else if (p.Value is byte[])
                    dbObject.Set(p.Key, (byte[])p.Value);
                else if (p.Value is System.DateTime)
                    dbObject.Set(p.Key, (System.DateTime)p.Value);
                else if (p.Value is bool)
                    dbObject.Set(p.Key, (bool)p.Value);
                else if (p.Value is PlayerIOClient.DatabaseArray)
                    dbObject.Set(p.Key, (PlayerIOClient.DatabaseArray)p.Value);
                else if (p.Value is PlayerIOClient.DatabaseObject)
                    dbObject.Set(p.Key, (PlayerIOClient.DatabaseObject)p.Value);
                else
                    dbObject.Set(p.Key, (string)p.Value);
            }
        }
        /// <summary>
        /// Every BigDB call here ends in one of these two callbacks: success finishes without a
        /// message, and failure finishes with the error text.
        /// </summary>
        public void SuccesCallback()
        {
            FinishRequestSuccesfull();
        }
        public void FailedCallback(PlayerIOClient.PlayerIOError error)
        {
            FinishRequestUnSuccesfull(error.Message);
        }
    }
}
