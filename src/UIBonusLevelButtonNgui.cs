/*
 * Extends the level button with a star progress bar whose width follows how many of the level's
 * three star tiers are unlocked. It also shows an unlock hint while a bonus level is locked.
 */
using UnityEngine;

public class UIBonusLevelButtonNgui : UILevelButtonNgui {
	public UITiledSprite StarPrograssBar;
	public UILabel UnlockLabel;
	
	/// <summary>
	/// Yields Level only when its runtime type is exactly ScoreLevel; an instance of a subclass
	/// gives null.
	/// </summary>
	private ScoreLevel scoreLevel
	{
		get
		{
			
			if(Level.GetType() == typeof(ScoreLevel)){
				return Level as ScoreLevel;
			}
			
			return null;
		}
	}
	
	
	public override void FillOut () {
		base.FillOut ();
		
		float percentage = 0;
		if(scoreLevel.IsThreeStarUnlocked){
			percentage = 1f;
		} else if(scoreLevel.IsTwoStarUnlocked){
			percentage = 2f/3f;
		} else if(scoreLevel.IsOneStarUnlocked){
			percentage = 1f/3f;
		}
		
		Vector3 scale = StarPrograssBar.gameObject.transform.localScale;
		// The full bar is three sprite widths, one per star: two stars with a 20-unit sprite give
		// 2/3 × 60 = 40.
		scale.x = percentage * (StarPrograssBar.GetAtlasSprite().outer.width * 3);
		
		StarPrograssBar.gameObject.transform.localScale = scale;
		
		StarPrograssBar.gameObject.SetRecursivelyActive(!Level.Locked);
		
		if(Level.Locked){
			if(Level.LevelType == LevelType.BonusLevel){
				UnlockLabel.text = scoreLevel.UnlockText;
			}
		}
		else
		{
			UnlockLabel.gameObject.SetRecursivelyActive(false);
		}
	}
}
