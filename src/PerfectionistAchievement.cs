/// <summary>
/// On level completion, reports 100 once every StoryLevel entry in ScoreLevels has three stars
/// unlocked; other level types are ignored, and an empty list also reports.
/// </summary>
public class PerfectionistAchievement : MomoAchievement {
    public override void OnLevelComplete() {
        bool perfected = true;
        
        foreach(ScoreLevel scLvl in GameManager.Instance.ScoreLevels) {
            if (scLvl.LevelType == LevelType.StoryLevel)
                if (!scLvl.IsThreeStarUnlocked)
                    perfected = false;
        }
        
        if (perfected)
            AchievementManager.Instance.ReportAchievement(iachievement, 100);
    }
}
