/*
 * On start, moves every child Flipper to a fixed horizontal local offset, positive for
 * right-facing flippers and negative otherwise, switching each inactive around the move.
 */
using UnityEngine;

public class DistanceBetweenFlippers : MonoBehaviour {
    private float distance = 24.15f;

    public DistanceBetweenFlippers() {
        
    }

	void Start () {
	    Flipper[] flippers = this.GetComponentsInChildren<Flipper>();

	    foreach (Flipper f in flippers) {
	        f.gameObject.SetRecursivelyActive(false);
	        Vector3 vec = f.transform.localPosition;
	        vec.x = f.Direction == FlipperDirection.Right ? distance : -distance;
	        f.transform.localPosition = vec;
	        f.gameObject.SetRecursivelyActive(true);
	    }
	}
}
