/*
 * Rotates the loading sprite each frame, scaled by frame time, for as long as the panel updates.
 */
using UnityEngine;

public class OBBLoadingPanelController : UIPanelController<OBBLoadingPanelController> {
    public GameObject LoadingSprite;
    private float Speed = -125;
	private void Update() {
        RotateLoadingSprite ();
	}
	
    private void RotateLoadingSprite() {
        LoadingSprite.transform.Rotate(Vector3.forward, Speed * Time.deltaTime);
    }
}
