/// <summary>
/// On level completion, reports 100 only when the current level's UniqueID is LevelName.Hulk.
/// </summary>
public class ToBeContinuedAchievement : MomoAchievement {
    public override void OnLevelComplete() {
        if (GameManager.Instance.CurrentLevel.UniqueID == LevelName.Hulk) {
            AchievementManager.Instance.ReportAchievement(iachievement, 100);
        }
    }
}
