using System;
using System.Collections.Generic;
using Arena;
using Arena.Leaderboards;
using Arena.Services;
using UnityEngine;

/// <summary>
/// A leaderboard class. This component servers as a communication service towards various leaderboard services.
/// Use this to retrieve the top of a certain leaderboard or post a new highscore.
/// 
/// This class also holds methods on checking whether a score should replace an older score and the best and worst possible score value.
/// </summary>
public class Leaderboard : MonoBehaviour
{
    /// <summary>
    /// The order a score needs to have to replace an older score.
    /// </summary>
    public Order leaderboardScoreOrder;

    /// <summary>
    /// The default get score parameters.
    /// </summary>
    public GetScoreParameters defaultGetScoreParameters;
	/// <summary>
	/// List of the leaderboard services.
	/// </summary>
	private LeaderboardService[] leaderboardServices;
	
	/// <summary>
	/// List of the cached requests.
	/// </summary>
	private List<ScoreBatch> cachedRequests;

    private ScoreQueue scoreQueue;

    public static string PlayerioDBExtraPropertiesKey = "ExtraProperties";
    public static string PlayerioDBIdentifierUsername = "UserName";
    public static string PlayerioDBIdentifierDate = "Date";
    public static string PlayerioDBIdentifierScore = "Score";
    public static string PlayerioDBIdentifierIconUrl = "Icon";

	/// <summary>
	/// Initializes the leaderboard.
	/// </summary>
	public void Initialize(PellaLixServices services)
	{
        cachedRequests = new List<ScoreBatch>();
		// Leaderboard is created before services are fetched, so the queue exists for offline
		// posts.
		scoreQueue = ScoreQueue.CreateScoreQueue();

		IService playerIOService = services.GetService(Service.PlayerIO);
		IService facebookService = services.GetService(Service.Facebook);

		// Only PlayerIO is registered; asking for any other type finds no service.
		leaderboardServices = new LeaderboardService[]
		{
			new PlayerIOLeaderboardService(playerIOService,LeaderboardType.PellaLix)
		};
	}

	/// <summary>
	/// Gets the score data.
	/// </summary>
	/// <param name="requestID">
	/// The request ID gets returned with the callback.
	/// </param>
	/// <param name="param">
	/// Params that describe the request.
	/// </param>
	/// <param name="callback">
	/// The callback that will be called after data has been retrieved.
	/// </param>
	/// <exception cref="NoConnection">When there is no network connection a certain exception will be thrown</exception>
	/// <exception cref="NoServiceForType">When the type is not found in the list, an exception will be thrown</exception>
	public void GetScoreData(int requestID, GetScoreParameters param, Action<int, ScoreHolder[], string> callback)
	{
		//There is no use in trying to login to any service while there is no internet connection.
		if (!PellaLix.HasNetworkConnection ()) 
		{
			// Whether this throws depends on the helper; if it returns, the request still goes on.
			PellaLixExsceptions.NoConnectionException ();
		}
		
        // Also creates and caches an empty batch for a new hash and prunes stale ones.
        ScoreBatch cachedRequest = GetScoreBatch(param.GetHash());

		if(cachedRequest.ShouldUseBatch())
		{
			callback(requestID, cachedRequest.ScoreHolders, "Request was batched");
			return;
		}
		
		LeaderboardService service = this.GetLeaderboardOfType(param.leaderboardType);
		
		if(service == null)
		{
			PellaLixExsceptions.ServiceNotSupportedException(param.leaderboardType);
			return;
		}
		
		// The service fills this same batch, so the next call with an equal hash can hit the
		// cache.
		service.LeaderboardGetRequest(requestID, cachedRequest, param, callback);
	}

	public void SetLeaderboardHighScore(int requestID, LeaderboardType type, String leaderboardID, int score, Action<int, bool, String> succesCallback)
	{
        this.SetLeaderboardHighScore(requestID, type, leaderboardID, score, null, true,succesCallback);
	}

    public void SetLeaderboardHighScore(int requestID, LeaderboardType type, String leaderboardID, int score, bool bResendOldRequests, Action<int, bool, String> succesCallback)
    {
        this.SetLeaderboardHighScore(requestID, type, leaderboardID, score, null, bResendOldRequests, succesCallback);
    }

    public void SetLeaderboardHighScore(int requestID, LeaderboardType type, String leaderboardID, int score, Dictionary<string,object> extradata, bool bResendOldRequests, Action<int, bool, String> succesCallback)
	{
		//There is no use in trying to login to any service while there is no internet connection.
		if (!PellaLix.HasNetworkConnection ()) 
        {    
            //If there is no network queue the item and return early.
            scoreQueue.AddItemToQueue(new ScoreRequestData(type, leaderboardID, score, extradata));
            // Offline callers get success false even though the score is kept for later.
            succesCallback(requestID, false, "No Internet Connection: Request Was Stored");
            return;
		}
		
		LeaderboardService service = this.GetLeaderboardOfType(type);
		
		if(service == null)
		{
			PellaLixExsceptions.ServiceNotSupportedException(type);
        }
        else
        {
            service.LeaderboardPostRequest(requestID, score, leaderboardID, extradata, delegate(int id, bool succes, string message)
            {

                // Failed posts are queued again, so a failing score can be queued more than once
                // across retries.
                if (!succes)
                {
                    //If the request fails, store it in the queue
                    scoreQueue.AddItemToQueue(new ScoreRequestData(type, leaderboardID, score, extradata));
                }

                succesCallback(id, succes, message);
            });
        }
        // Resending runs even when this post was queued or had no service.
        if (bResendOldRequests)
        {
            scoreQueue.TryResendRequests();
        }
	}
	
	/// <summary>
	/// Gets a batch. If there is no cached data one will be created. 
	/// It will check for cached values to see if the request is being return a cached value.
	/// </summary>
	/// <returns>
	/// The score batch.
	/// </returns>
	/// <param name='hash'>
	/// The request hash.
	/// </param>
	private ScoreBatch GetScoreBatch(string hash)
	{
		ScoreBatch returnedBatch = null;
        List<ScoreBatch> outdatedRequests = new List<ScoreBatch>();
		foreach(ScoreBatch cachedBatch in cachedRequests)
		{
			// Only the first match is returned; later duplicates are kept only while still fresh.
			if(cachedBatch.isSameRequestHash(hash) && returnedBatch == null)
			{
				returnedBatch = cachedBatch;
			}
			else if(!cachedBatch.ShouldUseBatch())
			{
                // Removal is delayed to the second loop because a List cannot change during
                // foreach.
                outdatedRequests.Add(cachedBatch);
			}
		}
		
        foreach(var outdatedRequest in outdatedRequests)
        {
            cachedRequests.Remove(outdatedRequest);
        }

		if(returnedBatch == null)
		{
			returnedBatch = new ScoreBatch(hash);
			cachedRequests.Add(returnedBatch);
		}
		
		return returnedBatch;
	}
	
	public void ForceRefresh()
	{
		cachedRequests.Clear();
	}
	
	public LeaderboardService GetLeaderboardOfType(LeaderboardType type)
	{
		for(int i = 0; i < this.leaderboardServices.Length; i++)
		{
			if(this.leaderboardServices[i].IsService(type))
			{
				return leaderboardServices[i];
			}
		}
		
		return null;
	}
	
	public static bool ShouldReplaceScore(int originalScore, int newScore)
	{
        // SmallerThen means lower is better, as in times; any other order means higher is better.
        if (PellaLix.Instance.Leaderboard.leaderboardScoreOrder == Order.SmallerThen)
        {
            return newScore < originalScore;
        }
        return newScore > originalScore;
	}
	
	public static int WorstPossibleScore()
	{
        if (PellaLix.Instance.Leaderboard.leaderboardScoreOrder == Order.SmallerThen)
        {
            // Worst is the far end from best, so any real score replaces it.
            return Int32.MaxValue;
        }
        return Int32.MinValue;
	}
	
	public static int GetBestPossibleScore()
	{
        if (PellaLix.Instance.Leaderboard.leaderboardScoreOrder == Order.SmallerThen)
        {
            return Int32.MinValue;
        }
        return Int32.MaxValue;
	}

    /// <summary>
    /// Writes queued unsent scores to storage so they survive a restart.
    /// </summary>
    public void StoreUnsendRequests()
    {
        this.scoreQueue.StoreQueue();
    }
}
