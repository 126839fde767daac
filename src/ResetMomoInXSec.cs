using UnityEngine;
using System.Collections;

public class ResetMomoInXSec : MonoBehaviour {

	public bool Pause = false;
    public float ResetTime = 1f;
	// Use this for initialization
	void Start () {
        // The first call happens at once and then repeats every ResetTime seconds.
        InvokeRepeating("resetMomo", 0f, ResetTime);
	}
	
	// Update is called once per frame
	void Update () {
	}

    void resetMomo() {
        if(Pause)
		StartCoroutine ("Break");
    }

	/// <summary>
	/// Pauses the editor ResetTime seconds after it is triggered.
	/// </summary>
	IEnumerator Break(){
		yield return new WaitForSeconds(ResetTime);
		Debug.Break ();
	}
	
}
