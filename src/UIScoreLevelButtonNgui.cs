/*
 * Adds two progress bars to the level button. The star bar is sized in thirds of three sprite
 * widths according to the highest star tier unlocked. The medal bar spans 332 units scaled by
 * completed challenges out of ChallengesPerLevel. Both bars are hidden while the level is locked.
 */
using UnityEngine;

public class UIScoreLevelButtonNgui : UILevelButtonNgui {
		
	public UITiledSprite StarPrograssBar;
	public UITiledSprite MedalPrograssBar;
		
	private ScoreLevel scoreLevel {
		get {
			// Matches the exact type only, so a subclass of ScoreLevel gives null here.
			if (Level.GetType() == typeof(ScoreLevel)) {
				return Level as ScoreLevel;
			} else {
				return null;
			}
		}
	}
	
	public override void FillOut() {
		base.FillOut();
		
		float starBarValue = 0;
		if (scoreLevel.IsThreeStarUnlocked) {
			starBarValue = 1;	
		} else if (scoreLevel.IsTwoStarUnlocked) {
			starBarValue = 2f / 3f;
		} else if (scoreLevel.IsOneStarUnlocked) {
			starBarValue = 1f / 3f;	
		}
		Vector3 scale = StarPrograssBar.gameObject.transform.localScale;
		// Example: two stars with a sprite 40 units wide gives 2/3 × 120 = 80.
		scale.x = starBarValue * (StarPrograssBar.GetAtlasSprite().outer.width * 3f);
		StarPrograssBar.gameObject.transform.localScale = scale;
		
		float medalsWidth = 332f;
		int MedalsUnlocked = 0;
		int MedalsInTotal = ChallengeManager.ChallengesPerLevel;
		
		MedalsUnlocked = SingletonMonoBehaviour<ChallengeManager>.Instance.GetCompletedChallengesForLevel(scoreLevel).Count;
		
		// Example: if ChallengesPerLevel is 5, then 3 completed challenges give 0.6 × 332, about
		// 199 units.
		float barValue = (float)MedalsUnlocked / (float)MedalsInTotal;
		scale = MedalPrograssBar.gameObject.transform.localScale;
		scale.x = barValue * medalsWidth;
		MedalPrograssBar.gameObject.transform.localScale = scale;
		
		StarPrograssBar.gameObject.SetRecursivelyActive(!Level.Locked);
		MedalPrograssBar.gameObject.SetRecursivelyActive(!Level.Locked);
	}
}
