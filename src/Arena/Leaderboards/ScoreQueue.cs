/*
 * Keeps score submissions that could not be sent and persists them across sessions in PlayerPrefs
 * as a Base64 string of a binary-serialized queue. It resends them when the network is back.
 * AddItemToQueue keeps one pending request per leaderboard type and ID, holding the higher or
 * equal score. TryResendRequests empties the queue and hands each entry back to the leaderboard's
 * high score call. CreateScoreQueue restores a stored queue through a binder that limits
 * deserializable types, falling back to an empty queue on any error, and StoreQueue writes the
 * state back.
 */
using UnityEngine;
using System.Collections;
using System.Runtime.Serialization;
using System.Collections.Generic;
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

namespace Arena.Leaderboards
{
    [System.Serializable]
    public class ScoreQueue : ISerializable
    {
        /// <summary>
        /// False after an item is added and not yet written; StoreQueue sets it back to true.
        /// </summary>
        private bool didStoreQueue;
        private List<ScoreRequestData> queue;

        private ScoreQueue()
        {
            queue = new List<ScoreRequestData>();
            didStoreQueue = true;
        }
        /// <summary>
        /// Deserialization constructor; it reads the list that GetObjectData wrote under the same
        /// name.
        /// </summary>
        public ScoreQueue(SerializationInfo info, StreamingContext context)
        {
            queue = info.GetValue("Queue", typeof(List<ScoreRequestData>)) as List<ScoreRequestData>;
            didStoreQueue = true;
        }
        /// <summary>
        /// Only the first queued request with the same target is compared. With 50 queued, a new 80
        /// replaces it and a new 50 also replaces it, while a new 30 is dropped.
        /// </summary>
        public void AddItemToQueue(ScoreRequestData scoreRequest)
        {
            ScoreRequestData sameTargetRequest = null;

            // look for the other scorerequest which would be the same
            foreach (ScoreRequestData otherRequest in queue)
            {
                if (otherRequest.HasSameTarget(scoreRequest))
                {
                    sameTargetRequest = otherRequest;
                    break;
                }
            }
            if (sameTargetRequest != null)
            {
                if (sameTargetRequest.ShouldOverride(scoreRequest))
                { // if the new request is better that the old, remove the old
                    queue.Remove(sameTargetRequest);
                    AddToQueue(scoreRequest);
                }
            }
            else // add the request to the queue since there are no collisions
                AddToQueue(scoreRequest);
        }
        private void AddToQueue(ScoreRequestData data)
        {
            queue.Add(data);
            didStoreQueue = false;
        }
        /// <summary>
        /// Entries are copied out and the queue is cleared before resending, so the loop runs over
        /// the copy and the queue can take new entries meanwhile. Each resend uses request id 0 and
        /// logs its outcome through RequestCallback.
        /// </summary>
        public void TryResendRequests()
        {
            if (PellaLix.HasNetworkConnection() && queue.Count > 0)
            {
                ScoreRequestData[] previousRequests = queue.ToArray();
                didStoreQueue = true;
                queue.Clear();

                // send the requests again
                for (int i = 0; i < previousRequests.Length; i++)
                {
                    PellaLix.Instance.Leaderboard.SetLeaderboardHighScore(0, previousRequests[i].type,previousRequests[i].leaderboardId, previousRequests[i].score, previousRequests[i].extradata, false, RequestCallback);
                }
            }
        }
        private void RequestCallback(int requestId, bool succes, string message)
        {
            Debug.Log("Queued Request Was Send: " + succes + " - " + message);
        }

        public bool ItemsInQueue()
        {
            return queue.Count > 0;
        }
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("Queue", queue);
        }
        /// <summary>
        /// A failure while decoding or deserializing, including a type the binder rejects, is
        /// logged and an empty queue is returned. A missing key also gives an empty queue.
        /// </summary>
        public static ScoreQueue CreateScoreQueue()
        {
            if (PlayerPrefs.HasKey("ScoreQueue"))
            {
                try
                {
                    string rawData = PlayerPrefs.GetString("ScoreQueue");


                    byte[] data = System.Convert.FromBase64String(rawData);
                    MemoryStream ms = new MemoryStream(data);
                    
                    IFormatter formatter = new BinaryFormatter();
                    formatter.Binder = new ScoreQueueBinder();
                    ScoreQueue queue = (ScoreQueue)formatter.Deserialize(ms);
                    if (queue != null)
                        return queue;
                }
                catch (System.Exception e)
                {
                    Debug.Log(e);
                }
            }

            return new ScoreQueue();
        }
        /// <summary>
        /// Serializes the whole queue and overwrites the stored string. didStoreQueue becomes true
        /// after the attempt whether or not serialization succeeded.
        /// </summary>
        public void StoreQueue()
        {
            if (queue.Count <= 0 && !didStoreQueue)
                return;

            try
            {
                IFormatter formatter = new BinaryFormatter();
                MemoryStream ms = new MemoryStream();

                formatter.Serialize(ms, this);
                string rawData = System.Convert.ToBase64String(ms.ToArray());

                PlayerPrefs.SetString("ScoreQueue", rawData);
            }
            catch (System.Exception e)
            {
                Debug.Log(e);
            }
            didStoreQueue = true;
        }

        // only allows the types a stored queue consists of
        private sealed class ScoreQueueBinder : SerializationBinder
        {
            /// <summary>
            /// Resolves the type from its assembly and type name. It throws SerializationException
            /// for unknown or disallowed types, which aborts the whole Deserialize call.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                Type type = Type.GetType(typeName + ", " + assemblyName);
                if (type == null || !IsAllowed(type))
                    throw new SerializationException("Type not allowed in score queue: " + typeName);
                return type;
            }
            /// <summary>
            /// Arrays and List&lt;&gt; are checked through their element and type arguments, and
            /// any other generic type is refused. Leaf types pass when primitive, enum, string,
            /// DateTime, decimal or declared in this assembly. List&lt;ScoreRequestData&gt; passes,
            /// while Dictionary&lt;string, object&gt; is refused as a generic type other than
            /// List&lt;&gt;.
            /// </summary>
            private static bool IsAllowed(Type type)
            {
                if (type.IsArray)
                    return IsAllowed(type.GetElementType());
                if (type.IsGenericType)
                {
                    if (type.GetGenericTypeDefinition() != typeof(List<>))
                        return false;
                    foreach (Type argument in type.GetGenericArguments())
                    {
                        if (!IsAllowed(argument))
                            return false;
                    }
                    return true;
                }
                return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(DateTime) || type == typeof(decimal)
                    || type.Assembly == typeof(ScoreQueue).Assembly;
            }
        }
    }
    /// <summary>
    /// One queued score submission. Its serialized form stores each extradata entry under its own
    /// key, beside Type, LeaderboardId and Score.
    /// </summary>
    [System.Serializable]
    public class ScoreRequestData : ISerializable
    {
        public LeaderboardType type;
        public string leaderboardId;
        public int score;
        public Dictionary<string, object> extradata;

        public ScoreRequestData(LeaderboardType type, string leaderboardID, int score, Dictionary<string, object> extradata)
        {
            this.type        = type;
            this.leaderboardId    = leaderboardID;
            this.score       = score;
            this.extradata   = extradata;
        }
        /// <summary>
        /// Every entry other than the three fixed names goes back into extradata, so a request
        /// saved with null extradata comes back with an empty dictionary.
        /// </summary>
        public ScoreRequestData(SerializationInfo info, StreamingContext context)
        {

            extradata = new Dictionary<string, object>();
            foreach (SerializationEntry entry in info)
            {
              
                if (entry.Name == "Type")
                    type = ((LeaderboardType)entry.Value);
                else if (entry.Name == "LeaderboardId")
                    leaderboardId = ((string)entry.Value);
                else if (entry.Name == "Score")
                    score = ((int)entry.Value);
                else
                    extradata.Add(entry.Name, entry.Value);
            }

        }
        public bool HasSameTarget(ScoreRequestData otherRequest)
        {
            return type == otherRequest.type && leaderboardId == otherRequest.leaderboardId;
        }
        /// <summary>
        /// True when this queued score is lower than or equal to the new one.
        /// </summary>
        public bool ShouldOverride(ScoreRequestData otherRequest)
        {
            return this.score <= otherRequest.score;
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("Type", type);
            info.AddValue("LeaderboardId", leaderboardId);
            info.AddValue("Score", score);
            if (extradata != null)
            {
                foreach (KeyValuePair<string, object> p in extradata)
                {
                    info.AddValue(p.Key, p.Value);
                }
            }
        }
    }
}
