/// <summary>
/// Reports 100 when two successive target hits share the same last-contacted flipper and contact
/// time, meaning both came off one flipper touch; otherwise stores that contact for the next hit.
/// </summary>
public class Skillshot1Achievement : MomoAchievement {
    float LastContactedFlipperTime;
    Flipper LastContactedFlipper;
    
    public override void OnTargetHit() {
        if (LastContactedFlipper == GameManager.Instance.LastContactedFlipper && LastContactedFlipperTime == GameManager.Instance.LastContactedFlipperTime) {
            AchievementManager.Instance.ReportAchievement(iachievement, 100);
        }
        else {
            LastContactedFlipper = GameManager.Instance.LastContactedFlipper;
            LastContactedFlipperTime = GameManager.Instance.LastContactedFlipperTime;
        }
    }
}
