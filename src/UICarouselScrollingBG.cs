using UnityEngine;

/// <summary>
/// Slides a background of the given width left as the carousel scrolls: normalizedPosition 0 leaves
/// it in place, and 1 shifts it by width minus game width.
/// </summary>
public class UICarouselScrollingBG : MonoBehaviour {

    public UICarousel Carousel;

	public float width;
	
	Vector3 originalPosition;
	
	void Start () {
        originalPosition = this.transform.localPosition;
	}
	
	// Update is called once per frame
	void Update () {
		float offset = Mathf.Lerp(0f, width - CameraAdjusterNGUI.GameWidth, Carousel.normalizedPosition);
        this.transform.localPosition = originalPosition - new Vector3(offset, 0f, 0f);
	}
	
	void OnDestroy()
	{
		Carousel = null;
	}
}
