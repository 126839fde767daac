/*
 * Fills a level-select carousel button from a Level: its name, a thumbnail material loaded from
 * Resources, and the lock, NEW and unlock-animation states. A click starts the level when it is
 * already the carousel's selected index, and otherwise selects it.
 */
using UnityEngine;

public class UILevelButtonNgui : MonoBehaviour {
	public Level Level;
	
	public int Index = 0;
	
	public UILabel LevelName;
	public UITexture LevelThumb;
	
	public UISprite LockedOverlay;
	public UISprite LockSprite;
	public UISprite NewSprite;
	
	public Animation UnlockAnimation;
	
	
	public UIButton Button;
	
	/// <summary>
	/// Stores the level and its carousel index, then calls the virtual FillOut so that a subclass
	/// override also runs.
	/// </summary>
	public void FillOut(Level level, int index){
		this.Level = level;
		this.Index = index;
		FillOut();
	}
	
	
	public virtual void FillOut () {	
		LevelName.text = Level.Name;
		// Thumbnails are looked up by level number, so level 3 loads Levelselect/lev3; when
		// nothing is found, the current material is kept.
		Object baseMaterial = Resources.Load ("Levelselect/lev" + Level.LevelNumber.ToString());
		if(baseMaterial != null){
			Material material = (Material)Instantiate (baseMaterial);
			Resources.UnloadAsset(baseMaterial);	//-> unload the uninstantiated material to allow freeing memory of big thumnail textures
			if(material != null){
				LevelThumb.material = material;
			}	
		}
		
		if(Level.Locked)
		{
			Button.transform.localScale = Vector3.one * 0.8f;
		}
		
		// The overlay and lock stay up until the unlock animation has been played, even after the
		// level is unlocked.
		LockedOverlay.gameObject.SetRecursivelyActive(Level.Locked || !Level.PlayedUnlockAnim);
		LockSprite.gameObject.SetRecursivelyActive(Level.Locked || !Level.PlayedUnlockAnim);
		NewSprite.gameObject.SetRecursivelyActive(!Level.Locked && !Level.BeenPlayed && !Level.IsFirstLevel);
		if(!Level.Locked && !Level.PlayedUnlockAnim)
		{
			// Poses the unlock animation at its first frame, so the later PlayUnlockAnimation call
			// starts from the locked look.
			UnlockAnimation.gameObject.SampleAnimation(UnlockAnimation.clip, 0);
		}
		
		this.gameObject.transform.GetChild(0).gameObject.AddComponent<UIButtonKeysPaladinCarousel>();
	}
	
	/// <summary>
	/// Returns the clip length so the caller can wait for the animation to finish.
	/// </summary>
	public float PlayUnlockAnimation()
	{
		UnlockAnimation.Play();
		return UnlockAnimation.clip.length;
	}
	
	internal void SelectLevel()
	{
		if(LevelSelectController.Instance.Carousel.SelectedIndex == Index)
		{
			LevelSelectController.Instance.StartLevel();
		}
		else
		{
			LevelSelectController.Instance.SelectLevel(Index, true);
		}
	}

	
	void OnDestroy ()
	{
		LevelThumb.material = null;
	}
}
