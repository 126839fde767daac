/*
 * Turns a press and release on a level button into a level selection only if the pointer moved
 * less than the carousel's horizontal and vertical drag thresholds. This keeps swipes through the
 * carousel from picking levels.
 */
using UnityEngine;

public class LevelButtonClickHandler : MonoBehaviour {
	
    public UILevelButtonNgui LevelButton;
	
    private Vector2 dragDistance;
	
    void OnDrag(Vector2 delta) {
        if (SingletonMonoBehaviour<LevelSelectController>.Instance.Carousel.Interactive) {
            // Scales drag deltas from screen pixels to game-height units, so the thresholds behave
            // the same at any resolution.
            dragDistance += delta * (CameraAdjusterNGUI.GameHeight / Screen.height);
        }
    }
	
    void OnPress(bool isPressed) {
        if (SingletonMonoBehaviour<LevelSelectController>.Instance.Carousel.Interactive) {
            if (isPressed) {
                dragDistance = Vector2.zero;
            }
			
            if (Mathf.Abs(dragDistance.x) < SingletonMonoBehaviour<LevelSelectController>.Instance.Carousel.DragClickTresholdH && 
                Mathf.Abs(dragDistance.y) < SingletonMonoBehaviour<LevelSelectController>.Instance.Carousel.DragClickTresholdV && !isPressed) {
                LevelButton.SelectLevel();
            }
        }
    }
}
