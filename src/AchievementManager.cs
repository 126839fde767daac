/*
 * Keeps the game's achievement objects, found among this object's children, and drives them
 * through each level. While the local user is signed in to the social platform, frame,
 * physics-step and level start or end events go to every achievement not yet completed, and
 * specific gameplay events go to achievements looked up by ID. ImportAchievements has to run first
 * so that every entry carries a platform achievement. Progress below 100 is queued and sent as a
 * batch at level start, level end or pause, while progress of 100 or more is sent at once.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class AchievementManager : SingletonMonoBehaviour<AchievementManager> {

    /// <summary>
    /// Keyed by each child achievement's ID and filled once in Awake.
    /// </summary>
    public Dictionary<string,MomoAchievement> MomoAchievements;
    /// <summary>
    /// True between OnLevelStart and OnLevelCompleted; Update and FixedUpdate do nothing while it
    /// is false.
    /// </summary>
    bool LevelStarted;
    /// <summary>
    /// Read fresh on each access, so every guard below follows sign-in changes without keeping a
    /// separate flag.
    /// </summary>
    private bool AchievementsActive { get { return Social.Active.localUser.authenticated; } }

    /// <summary>
    /// Since local Achievements can be cached for later but only sent together we need to keep track of updated achievement for later sending
    /// </summary>
    private List<IAchievement> cachedAchievements;
    
    /// <summary>
    /// Builds the lookup from the achievement components on this object and its children;
    /// Dictionary.Add throws if two of them share an ID.
    /// </summary>
    protected override void Awake() {
        base.Awake();
        // Keeps the manager, its child achievements and the queued progress alive across scene
        // loads.
        DontDestroyOnLoad(gameObject);
        MomoAchievements = new Dictionary<string, MomoAchievement>();
        cachedAchievements = new List<IAchievement>();
        var mAchievements = GetComponentsInChildren<MomoAchievement>();

        foreach (var mAchievement in mAchievements) {
            MomoAchievements.Add(mAchievement.ID, mAchievement);
        }
    }

    /// <summary>
    /// Imports achievements in the local achievement format from an IAchievement array
    /// </summary>
    /// <param name="achievements">Input achievements.</param>
    public void ImportAchievements(IAchievement[] achievements) {
        // A null array is allowed; every local achievement then gets a freshly created platform
        // object below.
        if (achievements != null) {
            foreach (var iAchievement in achievements) {
                if (MomoAchievements.ContainsKey(iAchievement.id)) {
                    MomoAchievements[iAchievement.id].iachievement = iAchievement;
                } else {
                    Debug.Log("achievement ID not present in local list");
                }   
            }  
        }
        // create achievements on the local machine if there are not yet present
        foreach (var pair in MomoAchievements) {
            // After this loop every entry has a non-null iachievement, which Update, FixedUpdate
            // and the level events read without checking for null.
            if (pair.Value.iachievement == null) {
                pair.Value.iachievement = Social.CreateAchievement();
                pair.Value.iachievement.id = pair.Key;
            }
        }
    }

    void Update() {
        if (AchievementsActive && LevelStarted) {
            foreach (var pair in MomoAchievements) {
                var machievement = pair.Value;
                var iachievement = machievement.iachievement;
                // Completed achievements stop receiving per-frame calls.
                if (!iachievement.completed) {
                    machievement.OnUpdate();
                }
            }
        }
    }

    void FixedUpdate() {
        if (AchievementsActive && LevelStarted) {
            foreach (var pair in MomoAchievements) {
                var mAchievement = pair.Value;
                var iAchievement = mAchievement.iachievement;
                if (!iAchievement.completed) {
                    mAchievement.OnFixedUpdate(); }
            }
        }
    }

    public void OnLevelStart(ScoreLevel l) {
        if (AchievementsActive) {
            // Sends progress queued during the previous level before the new one starts.
            ReportProgressForCachedAchievements();
            LevelStarted = true;
            foreach (var pair in MomoAchievements) {
                var mAchievement = pair.Value;
                var iAchievement = mAchievement.iachievement;
                if (!iAchievement.completed) {
                    mAchievement.OnLevelStart(); }
            }   
        }
    }

    public void OnLevelCompleted() {
        if (AchievementsActive) {
            ReportProgressForCachedAchievements();
            LevelStarted = false;
            foreach (var pair in MomoAchievements) {
                var mAchievement = pair.Value;
                var iAchievement = mAchievement.iachievement;
                if (!iAchievement.completed) {
                    mAchievement.OnLevelComplete(); }
            }   
        }
    }

    public void OnPauseGame() {
        if (AchievementsActive) {
            ReportProgressForCachedAchievements(); 
        }
    }

    /// <summary>
    /// progress = float 0 to 100
    /// </summary>
    public void ReportAchievement(IAchievement achievement, float progress) {
        // Reports are ignored when signed out, or when the achievement is already completed or
        // already at 100 percent. Example: progress 40 sets percentCompleted to 40 and queues the
        // achievement; a later report of 100 shows the in-game notice, sends 100 at once and takes
        // it off the queue.
        if (AchievementsActive && !achievement.completed && achievement.percentCompleted < 100) {
            if (progress >= 100) {
                IngameGUIControllerNgui.Instance.OnAchievementComplete( achievement.id );

                achievement.percentCompleted = progress;
                SocialProvider.ReportAchievement(achievement.id, progress);

                if (cachedAchievements.Contains(achievement)) {
                    cachedAchievements.Remove(achievement);
                }
            } else {
                achievement.percentCompleted = progress;
                // Each achievement is queued at most once, and a repeated report only overwrites
                // its percentage, so only the latest value is sent.
                if (!cachedAchievements.Contains(achievement)) {
                    cachedAchievements.Add(achievement);
                }
            }
        }
    }

    public void OnTargetHit() {
        if (AchievementsActive) {
            // A target hit feeds two achievements; a missing ID is logged instead of throwing.
            if (MomoAchievements.ContainsKey("hitman")) {
                MomoAchievements["hitman"].OnTargetHit();
            } else {
                Debug.Log("achievement hitman not found");
            }
            if (MomoAchievements.ContainsKey("skillshot1")) {
                MomoAchievements["skillshot1"].OnTargetHit();
            } else {
                Debug.Log("achievement skillshot1 not found");
            } 
        }
    }

    public void OnStarPickup() {
        if (AchievementsActive) {
            if (MomoAchievements.ContainsKey("collector")) {
                MomoAchievements["collector"].OnStarPickup();
            } else {
                Debug.Log("achievement collector not found");
            }   
        }
    }

    public void OnOwlSlain() {
        if (AchievementsActive) {
            if (MomoAchievements.ContainsKey("warrior")) {
                MomoAchievements["warrior"].OnOwlSlain();
            } else {
                Debug.Log("achievement warrior not found");
            }   
        }
    }

    /// <summary>
    /// Reports the progress for cached achievements.
    /// </summary>
    public void ReportProgressForCachedAchievements() {
        if (cachedAchievements.Count > 0) {
            foreach (var iachievement in cachedAchievements) {
                SocialProvider.ReportAchievement(iachievement.id, (float)iachievement.percentCompleted);
            }
        }
        // The list is cleared after the loop rather than inside it, because removing from a List
        // during foreach throws. This method does not check sign-in itself; the shown callers
        // guard it.
        cachedAchievements.Clear();
    }
}
