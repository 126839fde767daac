using UnityEngine;

public class PauseCollider : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	void OnTriggerEnter() {
		Debug.Break ();
	}
}
