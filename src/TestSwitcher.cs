/*
 * Keeps exactly one test object active. Tab clears spawned balls and moves to the next test.
 */
using UnityEngine;

public class TestSwitcher : MonoBehaviour {

	public GameObject[] tests;
	public int index = 0;
	// Use this for initialization
	void Start () {
		for (int i =0; i<tests.Length; i++) {
			tests[i].SetRecursivelyActive(false);
			// After the loop, only tests[index] stays active.
			tests[index].SetRecursivelyActive(true);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyUp (KeyCode.Tab)) {

			bool destroy=true;
			// DestroyImmediate lets each Find return a new clone, not the one just removed.
			while (destroy) {
				GameObject g= GameObject.Find ("Momo(Clone)");
				if (g == null) {
					destroy = false;
				}else{
					DestroyImmediate(g);
				}
			}


			// The index wraps around. With 3 tests, index 2 gives Repeat(3, 3) = 0.
			index = Mathf.CeilToInt(Mathf.Repeat(index+1, tests.Length));
			for (int i =0; i<tests.Length; i++) {
				tests[i].SetRecursivelyActive(false);
				tests[index].SetRecursivelyActive(true);
			}
		}
	}
}
