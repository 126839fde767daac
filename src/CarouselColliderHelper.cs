/*
 * When this object gains UI selection, it passes the selection on to the first child of the
 * carousel's currently selected item.
 */
using UnityEngine;

public class CarouselColliderHelper : MonoBehaviour {
    void OnSelect(bool b) {
        if (b) {
            UICarousel car = GameObject.Find("Carousel").GetComponent<UICarousel>();
            UICamera.selectedObject = car.SelectedObject().gameObject.transform.GetChild(0).gameObject;
        }
    }
}
