/*
 * Spins a loading sprite and, outside the first loading scene, puts a blurred level background
 * behind it. The background is a material loaded by scene name and set once at Start.
 */
using UnityEngine;

public class LoadingPanelController : UIPanelController<LoadingPanelController> {
    public GameObject LoadingSprite;
    /// <summary>
    /// Degrees per second around the z axis, multiplied by frame time so the spin rate does not
    /// depend on frame rate.
    /// </summary>
    private float Speed = -125;

	public UITexture BlurryBackground;

	public bool IsFirstLoadingScene;
	
	private void Start() {
		showBlurryBackground();
	}
	
	private void Update() {
		if(!IsFirstLoadingScene) {
	        RotateLoadingSprite ();
		}
	}
	
	private void showBlurryBackground() {
		if(!IsFirstLoadingScene) {
			// Falls back to the "superman" material when there is no current score level.
			string level = "superman";
			if(GameManager.Instance.CurrentScoreLevel != null) {
				level = GameManager.Instance.CurrentScoreLevel.Scene;
			}
			
			Object loadedAsset = Resources.Load("Materials/"+level);
	
			// Works on a copy of the material so the loaded asset can be unloaded at once.
			Material m = (Material) Instantiate(loadedAsset);
			Resources.UnloadAsset(loadedAsset);
			
			BlurryBackground.material = m;
		}
	}
	
    private void RotateLoadingSprite() {
        LoadingSprite.transform.Rotate(Vector3.forward, Speed * Time.deltaTime);
    }
}
