/*
 * Sets up a bonus-level button's label colour, name, backgrounds and progress bar from a lock
 * flag, and passes its assigned ScoreLevel to GameManager when the button is clicked.
 */
using UnityEngine;

public class UIBonusButton : MonoBehaviour {
	public ScoreLevel Level;
	
	public UILabel BonusName;
	public UISlider StarPrograssBar;
	
	public UISprite LockedBackground;
	public UISprite UnlockedBackground;
	
	public UISprite LockSprite;
	public UILabel UnlockText;
	
	public Color LockedLabelColor;
	public Color UnlockedLabelcolor;
	
	public GameObject BonusButtonLocked;
	public GameObject BonusButtonUnlocked;
	public Animation UnlockAnimation;
	
	void Start () {
		
	}
	
	void Update () {
		
	}
	
	internal void FillOut() {
		// The lock flag is fixed at false, so every call shows the unlocked background, button and
		// progress bar and hides the lock sprite and unlock text.
		bool locked = false;
							
		BonusName.color = locked ? LockedLabelColor : UnlockedLabelcolor;
		BonusName.text = "Sanctuary";
		StarPrograssBar.sliderValue = Random.Range(0,1);		
		LockedBackground.gameObject.SetRecursivelyActive(locked);
		UnlockedBackground.gameObject.SetRecursivelyActive(!locked);
		
		BonusButtonLocked.gameObject.SetRecursivelyActive(locked);
		BonusButtonUnlocked.gameObject.SetRecursivelyActive(!locked);
		
		LockSprite.gameObject.SetRecursivelyActive(locked);
		UnlockText.gameObject.SetRecursivelyActive(locked);
		StarPrograssBar.gameObject.SetRecursivelyActive(!locked);
	}
	
	public void OnClickStartLevel(){
		GameManager.Instance.StartLevel(this.Level);
	}
}
