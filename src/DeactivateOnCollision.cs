using UnityEngine;

public class DeactivateOnCollision : MonoBehaviour {

	void OnCollisionEnter (Collision c) {
        // The collider that was hit is expected to sit on a child of the ball, so the
        // BallController is looked up on the parent; a root object is no ball.
        BallController ball = c.transform.parent ? c.transform.parent.GetComponent<BallController>() : null;
        if (ball != null) {
            ball.DeactivatePhysics();
        }
    }
}
