/*
 * Counts trigger entries into this object's collider.
 */
using UnityEngine;

public class TriggerCounter : MonoBehaviour {

	public int counter;

	void OnTriggerEnter(){
		counter++;
	}
}
