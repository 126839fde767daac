/*
 * Tracks a level's play time and in-game points, derives the end-of-level bonuses from them, and
 * reports the result to local progress and an online leaderboard. Update advances the timer only
 * while unpaused, and the counter methods pause or resume it together with Loot. Points arrive
 * through the AddPoints family, which clamps the total at zero and pops a pooled PointsPling for
 * positive gains; the star variant scales points by a combo that resets after a quiet period. At
 * Start the scene's stars, lootboxes and guards are cached, and saved highscores are fetched one
 * level at a time through chained callbacks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PointsManager : SingletonMonoBehaviour<PointsManager> {

    public GameObject PointsPlingPrefab;
    public AnimationCurve PitchIncrementationCurve;
	public float StarMultiplier = 0.1f;					//how much each consecutive star adds
	public float StarMultiplierDuration = 1f;			//how long you have between star pickups
	public float PlingScale = 1.25f;
	
	/// <summary>
	/// Number of stars in the current combo. AddPointsWithMultiplier raises it, and the cooldown
	/// coroutine sets it back to 0.
	/// </summary>
	public int CurrentStarMultiplier = 0;
	
    /// <summary>
    /// Idle popups. One is taken for each positive gain, and it can be reused only after it is
    /// returned through EnqueuePointsPling.
    /// </summary>
    Queue<PointsPling> ppCache;  

    public delegate void ScoresCallbackDelegate(LevelName l, int score);

    /// <summary>
    /// Starts paused, so no time counts until StartPointsCounter is called.
    /// </summary>
    bool _isTimerPaused = true;
    public bool IsTimerPaused
    {
        get { return _isTimerPaused; }
    }

	void Start () {
        // Ten popups are created up front, scaled by PlingScale and parented under one
        // PointsPlings object.
        GameObject pool = new GameObject("PointsPlings");
        ppCache = new Queue<PointsPling>(10);
        for (int i = 0; i < 10; i++)
        {
            GameObject plingObject = (GameObject)Instantiate(PointsPlingPrefab);
            plingObject.transform.localScale = new Vector3(PlingScale, PlingScale, PlingScale);
            plingObject.transform.parent = pool.transform;
            EnqueuePointsPling(plingObject.GetComponent<PointsPling>());
        }

        // The star totals below count only the stars, boxes and guards that exist when Start runs.
        allstars = FindObjectsOfType(typeof(Star)) as Star[];
        allBoxes = FindObjectsOfType(typeof(Lootbox)) as Lootbox[];
        allGuards = FindObjectsOfType(typeof(Guard)) as Guard[];

        retrieveHighscores();
	}

    float _playtime = 0;
    float _deltaPlaytime = 0;


	void Update () {
        if (!_isTimerPaused)
        {
            // The last frame's delta is kept for DeltaPlayTime. It is not cleared on pause, which
            // is why DeltaPlayTime checks the pause flag.
            _deltaPlaytime = Time.deltaTime;
            _playtime += _deltaPlaytime;
        }
	}

    float _inGamePoints = 0;
    private Star[] allstars;
    private Lootbox[] allBoxes;
    private Guard[] allGuards;

    public float PlayTime
    {
        get { return _playtime; }
    }

    public float DeltaPlayTime
    {
        get 
        {
            if(_isTimerPaused == true)
                return 0;
            else
                return _deltaPlaytime; }
    }

    public int InGamePoints
    {
        get { return (int)_inGamePoints; }
    }

    //10 points for each second left of the target time
    public int TimeBonusPoints
    {
        get { return RemainingTime * 10; }
    }

    public int RemainingTime {
        // Whole seconds left before the level's TargetTime, never negative: a target of 90 after
        // 60.7 s played gives 90 - 60 = 30, so TimeBonusPoints is 300.
        get { return Mathf.Max(GameManager.Instance.CurrentScoreLevel.TargetTime - (int)PlayTime, 0); }
    }

    public int HeartsBonusPoints
    {
        // The percentage applies to in-game plus time points: 1200 points, a 300 time bonus and 3
        // lives left give 1500 / 100 * 30 = 450.
        get { return (int)((InGamePoints + TimeBonusPoints) / 100.0f * HeartBonusPercentage); }
    }

    public int HeartBonusPercentage
    {
        get { return InventoryManager.Instance.LivesLeft * 10; }
    }

    public int StarBonusPoints
    {
        get { return (int)((InGamePoints + TimeBonusPoints)/ 100.0f * StarBonusPercentage); }
    }

    public int StarBonusPercentage {
        get {
            // Bands of the pickup percentage: below 50 gives 0, 50 to 69 gives 10, 70 to 89 gives
            // 20, 90 to 99 gives 30, and 100 or more gives 50. A negative value falls through to
            // 0.
            if (StarPickupPercentage >= 0 && StarPickupPercentage < 50)
                return 0;
            if (StarPickupPercentage >= 50 && StarPickupPercentage < 70)
                return 10;
            if (StarPickupPercentage >= 70 && StarPickupPercentage < 90)
                return 20;
            if (StarPickupPercentage >= 90 && StarPickupPercentage <= 99)
                return 30;
            if (StarPickupPercentage > 99)
                return 50;
            return 0;
        }
    }

    public int StarPickupPercentage 
    { 
        get {   int pickedUp = 0;
                int total = 0;

                //getting all single starts on stage
                foreach (Star star in allstars) {
                    if (star.HasBeenPickedUp) pickedUp++;
                    total++;
                }
                
                //getting all stars from lootboxes
                foreach (Lootbox box in allBoxes) {
                    pickedUp += box.NumberOfStarsPickedUp;
                    total += box.MaxStars;
                }
                
                //getting all the stars from guards
                foreach (Guard guard in allGuards) {
                    if (guard.LootType == LootType.Stars)
                    {
                        pickedUp += guard.NumberOfStarsPickedUp;
                        total += guard.MaxLoot;
                    }
                }
                
                // The result comes from TotalStarsPickedUp over TotalStars, truncated to an int: 3
                // of 4 stars gives 75, which StarBonusPercentage maps to 20.
                return (int)(((float)TotalStarsPickedUp / TotalStars) * 100); 
        } 
    }





    public int TotalStars
    {
        get
        {
            // Each loose star counts once, each lootbox adds its MaxStars, and only guards whose
            // loot is stars add their MaxLoot.
            int totalStars = allstars.Length;
            foreach (Lootbox l in allBoxes)
            {
                totalStars += l.MaxStars;
            }

            foreach (Guard g in allGuards)
            {
                if (g.LootType == LootType.Stars)
                {
                    totalStars += g.MaxLoot;
                }
            }
            return totalStars;
        }
        
    }


    public int TotalStarsPickedUp
    {
        get
        {
            int totalStars = 0;

            foreach (Star star in allstars)
            {
                if (star.HasBeenPickedUp) totalStars++;
            }

            foreach (Lootbox l in allBoxes)
            {
                totalStars += l.NumberOfStarsPickedUp;
            }

            foreach (Guard g in allGuards)
            {
                // Pickups are added from every guard, whatever its LootType.
                totalStars += g.NumberOfStarsPickedUp;
            }
            return totalStars;
        }
    }





    public int ChallengeBonusPoints
    {
        get { return (int)((InGamePoints + TimeBonusPoints) / 100.0f * ChallengeBonusPercentage); }
    }

    public int ChallengeBonusPercentage {
        // Five percent for each completed challenge of the current score level.
        get { return ChallengeManager.Instance.NumCompletedChallenges(GameManager.Instance.CurrentScoreLevel) * 5; }
    }

    public int TotalPoints
    {
        // The sum used for regular levels; ReportScore uses the other totals for the three special
        // levels.
        get { return InGamePoints + TimeBonusPoints + HeartsBonusPoints + ChallengeBonusPoints; }
    }

    public int TotalPointsBonusLevel
    {
        // Each unit of TraveledDistance is worth 5 points: a distance of 40 plus 300 points gives
        // 500.
        get { return 5 * PointsManager.Instance.TraveledDistance + PointsManager.Instance.InGamePoints; }
    }

    public int TotalPointsArenaLevel
    {
        get { return PointsManager.Instance.InGamePoints; }
    }

    public int TotalPointsLokiLevel
    {
        get { return PointsManager.Instance.InGamePoints; }
    }

    int distance;

    public int TraveledDistance
    {
        get { return distance; }
        set { distance = value; }
    }

    #region counter
    public void StartPointsCounter()
    {
        _isTimerPaused = false;
		Loot.UnPauseLoot();
    }
    public void PausePointsCounter()
    {
        _isTimerPaused = true;
        Loot.PauseLoot();
    }
    public void ResumePointsCounter()
    {
        _isTimerPaused = false;
        Loot.UnPauseLoot();
    }
    public void ResetPointsCounter()
    {
        _playtime = 0;
        _isTimerPaused = true;
		Loot.PauseLoot();
        _inGamePoints = 0;
    }
    #endregion

    #region points
    public int AddPoints(int points)
    {
        // The total cannot drop below zero: 5 points plus -20 leaves 0.
        _inGamePoints = Mathf.Max(_inGamePoints + points, 0);
        return InGamePoints;
    }

    public int AddPoints(int points, Vector3 position)
    {
        _inGamePoints = Mathf.Max(_inGamePoints + points, 0);
            
        // A zero or negative change shows no popup. When the pool is empty the points still count,
        // but nothing is shown.
        if (ppCache.Count > 0 && points > 0)
        {
            PointsPling p = ppCache.Dequeue();
            p.Popup(points, position);
        }

        return InGamePoints;
    }

	public int AddPointsWithMultiplier(int points, Vector3 position, out int pitch)
	{
		float f = 0.0f;
		return AddPointsWithMultiplier(points, position, out pitch, out f);
	}
	
	public int AddPointsWithMultiplier(int points, Vector3 position, out int pitch, out float pointsWithMultiplier)
	{
		// Each star already in the combo adds StarMultiplier of the base: 10 points with a
		// multiplier of 0.1 and a combo of 3 give 10 + 10 * 0.1 * 3 = 13.
		float p = points+points*StarMultiplier*CurrentStarMultiplier;
		
        pointsWithMultiplier = p;

        _inGamePoints = Mathf.Max(_inGamePoints + p, 0);
            
        if (ppCache.Count > 0 && p > 0)
        {
            PointsPling pp = ppCache.Dequeue();
            pp.Popup((int)p, position);
        }
		
        // The pitch handed back is the combo count before this pickup, so the first star of a
        // combo reports 0.
        pitch = CurrentStarMultiplier;
		CurrentStarMultiplier++;
		StartMultiplierCooldown(StarMultiplierDuration);
        return InGamePoints;
    }

    public void EnqueuePointsPling(PointsPling pp)
    {
        ppCache.Enqueue(pp);
    }

    private void StartMultiplierCooldown(float seconds)
    {
        // Cancelling the running cooldown before starting a new one means the combo resets only
        // after StarMultiplierDuration passes with no further pickup. This also stops any other
        // coroutine on this component.
        StopAllCoroutines();
        StartCoroutine(cooldown(seconds));
    }

    IEnumerator cooldown(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        CurrentStarMultiplier = 0;
    }
    #endregion

    #region highscores
    Dictionary<LevelName, int> highscores;
    private int highScoreUpdateCounter = 0;

    private void retrieveHighscores()
    {
        // Every score level starts at 0, then only the first level's score is requested.
        // ScoresCallback requests the next one, so lookups run one after another in ScoreLevels
        // order.
        highscores = new Dictionary<LevelName, int>();
        foreach (ScoreLevel sl in GameManager.Instance.ScoreLevels)
        {
            highscores.Add(sl.UniqueID, 0);
        }

        // call the callback method for each level
        SocialProvider.GetScore(GameManager.Instance.ScoreLevels[highScoreUpdateCounter].UniqueID, ScoresCallback);
    }

    // Social Provider Invokes this method once for each level. Adds to our internal highscores table
    public void ScoresCallback(LevelName l, int score)
    {
        // A level missing from the table is ignored, but it still advances the counter, so the
        // chain keeps going.
        if (highscores.ContainsKey(l))
        {
            highscores[l] = score;
        }
        highScoreUpdateCounter++;
        if (highScoreUpdateCounter < GameManager.Instance.ScoreLevels.Length)
        {
            // start retreaving highscore for the next level
            SocialProvider.GetScore(GameManager.Instance.ScoreLevels[highScoreUpdateCounter].UniqueID, ScoresCallback);
        }
        Debug.Log(l + "   " + score);
    }

    public void ReportScore()
    {
        int totalPoints = 0;
        // Riddler, Magneto and Loki each use their own total; every other level uses TotalPoints.
        if (GameManager.Instance.CurrentLevel.UniqueID == LevelName.Riddler)
        {
            totalPoints = PointsManager.Instance.TotalPointsBonusLevel;
        }
        else if (GameManager.Instance.CurrentLevel.UniqueID == LevelName.Magneto)
        {
            totalPoints = PointsManager.Instance.TotalPointsArenaLevel;
        }
        else if (GameManager.Instance.CurrentLevel.UniqueID == LevelName.Loki)
        {
            totalPoints = PointsManager.Instance.TotalPointsLokiLevel;
        }
        else
        {
            totalPoints = PointsManager.Instance.TotalPoints;
        }

        // Local progress is updated with this run's total, then the in-memory highscore is raised
        // to it if the total is higher.
        GameManager.Instance.CurrentScoreLevel.UpdateProgress(totalPoints, false);

        if (totalPoints > highscores[GameManager.Instance.CurrentLevel.UniqueID])
        {
            highscores[GameManager.Instance.CurrentLevel.UniqueID] = totalPoints;
        }

        // In the editor nothing is sent online.
        if (!Application.isEditor)
        {
            //report score back to social provider
            ReportScoreToLeaderboard(0, totalPoints, GameManager.Instance.CurrentLevel.UniqueID.ToString());
        }
    }

    #region PellaLix hightscore reporting
    private void ReportScoreToLeaderboard(int requestIndex, int reportScore, string leaderboardId)
    {
        Arena.Services.IService fbService = PellaLix.Instance.Services.GetService(Arena.Services.Service.Facebook);
        // The score is sent only while the Facebook service is authenticated, but the leaderboard
        // is refreshed either way.
        if (fbService.isAuthenticated() == true)
        {
            // requestIndex + 1 becomes the request id. ReportScore passes 0, so its reply arrives
            // with id 1; reportOverallScore passes 1, so its reply arrives with id 2.
            PellaLix.Instance.Leaderboard.SetLeaderboardHighScore(requestIndex + 1, LeaderboardType.PellaLix, leaderboardId, reportScore, true, ScoreReportedCallback);
        }
        PellaLix.Instance.Leaderboard.ForceRefresh();
    }

    private void reportOverallScore()
    {
        int totalScore = 0;
        // Caclulate and report overall score
        foreach (KeyValuePair<LevelName, int> pair in highscores)
        {
            // Sums the in-memory table, which holds the provider's scores raised by any better
            // totals from this session.
            totalScore += pair.Value;
        }
        ReportScoreToLeaderboard(1, totalScore, "EpisodeOne");
    }

    void ScoreReportedCallback(int requestId, bool succes, string message)
    {
        Debug.Log("Score Send: " + requestId + " - " + succes + " - " + message);
        // Id 1 is the per-level report and chains the overall report; id 2 is the overall report
        // and is followed by storing unsent requests. Both branches run whatever the success flag
        // says.
        if (requestId == 1)
        {
            reportOverallScore();
        }
        else if (requestId == 2)
        {
            PellaLix.Instance.Leaderboard.StoreUnsendRequests();
        }
    }
    #endregion
    #endregion
}
