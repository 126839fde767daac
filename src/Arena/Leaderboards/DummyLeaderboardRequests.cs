using System;
using System.Collections.Generic;
using Arena.Services;
using UnityEngine;

namespace Arena.Leaderboards
{
/// <summary>
/// A class for creating fake leaderboard data.
/// Useful for testing the leaderboard in the unityeditor.
/// </summary>
public class DummyLeaderboardGetRequest : LeaderboardGetRequest
{
    private FacebookService facebookService;

	public DummyLeaderboardGetRequest (int requestId, ScoreBatch batch, GetScoreParameters param, Action<int, ScoreHolder[], string> callback) : base(requestId, batch, param, callback)
	{
	}

    public override void DoRequest(Arena.Services.IService service)
    {
        this.facebookService = service as FacebookService;
        // Seeding from the batch's hash makes repeated requests with the same parameters produce
        // the same fake scores within a run.
        UnityEngine.Random.seed = scoreBatch.RequestHash.GetHashCode();
        if (this.param.userScope == UserScope.Friends)
        {
            GenerateFakeFriendRequestData();
        }
        else
        {
            GenerateFakeRequestData();
        }
    }
	
	private void GenerateFakeRequestData()
	{		
		List<ScoreHolder> list = new List<ScoreHolder>();
		// Starting at 1 yields maxSearchResults - 1 generated entries; a value of 10 gives 9, plus
		// the stored user if one exists.
		for(int i = 1; i < param.maxSearchResults; i++)
        {
            // The bounds are the extreme int scores divided by 100000; for the larger-is-better
            // order that is -21474 to 21474.
            ScoreHolder holder = new ScoreHolder("Test User " + i, "Test User " + i, string.Empty, this.param.leaderboardId, UnityEngine.Random.Range(Leaderboard.WorstPossibleScore() / 100000, Leaderboard.GetBestPossibleScore() / 100000), false);
			list.Add(holder);
		}

        if (DummyLeaderboardService.STORED_USER != null)
        {
            list.Add(DummyLeaderboardService.STORED_USER);
        }

		// Sorting uses ScoreHolder.CompareTo, which puts the better score first under the
		// leaderboard's order.
		list.Sort();
		this.scoreBatch.ScoreHolders = list.ToArray();

        this.FinishRequest();
    }

    private void GenerateFakeFriendRequestData()
    {
        // Requires the service passed to DoRequest to be a FacebookService; the fake scores are
        // attached to real friend IDs, names and icons, from index 1 of the list on.
        this.facebookService.RequestFriendsList(delegate(bool succes, List<FacebookUser> users)
        {
            if (!succes)
            {
                this.FinishRequest("Could Not Retrieve Friends");
                return;
            }
            List<ScoreHolder> list = new List<ScoreHolder>();
            for(int i = 1;i < users.Count; i++)
            {
                ScoreHolder holder = new ScoreHolder(users[i].ID, users[i].Name, users[i].IconUrl, this.param.leaderboardId, UnityEngine.Random.Range(Leaderboard.WorstPossibleScore() / 100000, Leaderboard.GetBestPossibleScore() / 100000), true);
                list.Add(holder);
            }

            if(DummyLeaderboardService.STORED_USER != null)
            {
                list.Add(DummyLeaderboardService.STORED_USER);
            }
			
            list.Sort();
			this.scoreBatch.ScoreHolders = list.ToArray();
			
            this.FinishRequest();
        });
    }
}

public class DummyLeaderboardPostRequest : LeaderboardPostRequest
{

    public override void DoRequest(IService service)
    {
        // Overwrites any earlier stored score; the entry has an empty user name and no icon URL.
        DummyLeaderboardService.STORED_USER = new ScoreHolder("DummyUser", this.leaderboardID, this.score, false);
		this.FinishRequestSuccesfull();
    }
}

public class DummyLeaderboardService : LeaderboardService
{
    public static ScoreHolder STORED_USER;

	public DummyLeaderboardService(IService service, LeaderboardType type) : base(service,type)
	{
	}
	
	public override bool IsService(LeaderboardType type)
	{
		return type == LeaderboardType.Dummy || type == LeaderboardType.PellaLix;
	}

	protected override LeaderboardGetRequest CreateGetRequest(int requestId, ScoreBatch batch, GetScoreParameters param, Action<int, ScoreHolder[], string> callback)
	{
		return new DummyLeaderboardGetRequest(requestId, batch, param, callback);
	}
	
	protected override LeaderboardPostRequest CreatePostRequest()
	{
        return new DummyLeaderboardPostRequest();
	}
}
}
