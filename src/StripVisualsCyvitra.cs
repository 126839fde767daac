using UnityEngine;

public class StripVisualsCyvitra : MonoBehaviour {

	public GameObject[] gameObjectsToCull;

	// Use this for initialization
	void Start () {
		// Fidelity is read once at Start, so changing it later does not reactivate or hide these
		// objects.
		if (SingletonMonoBehaviour<GameManager>.Instance.Fidelity == FidelityLevel.Low) {
			foreach (GameObject gameObjectToCull in gameObjectsToCull) {
				gameObjectToCull.SetRecursivelyActive(false);
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
