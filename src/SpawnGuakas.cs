/*
 * Test spawner that fires balls from its position at fixed-step intervals, up to maxNrMomos. The
 * impulse grows with each ball across a force range. Space toggles spawning, and R clears the
 * balls along with leftover "New Game Object" and "shadow" objects.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpawnGuakas : MonoBehaviour {

	public GameObject Momo;
	public int waitNrOfFixedUpdate;
	private int _counter;
	public int maxNrMomos;
	public Plunger plunger;
	public float forceError = 1;
	List<GameObject> momos = new List<GameObject>();
	
	bool spawn = true;
	float min = 101.25f;
	float max = 405.0f;

	// Use this for initialization
	void Start () {
		if (plunger != null) {
			float mass = Momo.GetComponent<BallController>().BallMomoPrefab.rigidbody.mass;
			// Force range is ShootForce × compression × ball mass × forceError, matching the
			// plunger's shots. Without a plunger, 101.25 to 405 is used.
			min = plunger.ShootForce*plunger.MinCompression*mass*forceError;
			max = plunger.ShootForce*plunger.MaxCompression*mass*forceError;
		}
	}

    GameObject _spawnMomo()
    {
        GameObject blobMomo = (GameObject)Instantiate(Momo, this.transform.position,this.transform.rotation);
        blobMomo.GetComponent<BallController>().ActivatePhysics();
		Rigidbody momoPhysics = blobMomo.GetComponent<BallController>().PinballRigidBody;
		// Force rises with the count. With the defaults and maxNrMomos 10, the fourth ball (Count
		// 3) gets 101.25 + 0.3 × 303.75 = 192.375.
		float force = Mathf.Lerp(min,max,(float)momos.Count/(float)maxNrMomos);
		momoPhysics.AddForce(transform.transform.forward * force, ForceMode.Impulse);
		
        return blobMomo;
    }
	// Update is called once per frame
	void FixedUpdate () {
		if (Input.GetKeyUp (KeyCode.Space)) {
			spawn = !spawn;
		}
		if (spawn&& momos.Count < maxNrMomos) {
			++_counter;
			// A ball is spawned every waitNrOfFixedUpdate fixed steps, and the counter restarts.
			if(_counter == waitNrOfFixedUpdate){
				momos.Add(_spawnMomo());
				_counter=0;
			}
		}
		if (Input.GetKeyDown (KeyCode.R)) {
			foreach(var momo in momos){
				Destroy(momo);
			}
			momos.Clear();
			bool destroy=true;
			// DestroyImmediate is required here. Destroy only takes effect later in the frame, so
			// Find would keep returning the same object.
			while (destroy) {
				GameObject g= GameObject.Find ("New Game Object");
				if (g == null) {
					destroy = false;
				}else{
					DestroyImmediate(g);
				}
			}
			
			destroy=true;
			while (destroy) {
				GameObject g= GameObject.Find ("shadow");
				if (g == null) {
					destroy = false;
				}else{
					DestroyImmediate (g);
				}
			}
			
			};
		// The oldest ball is removed first, through its own DestroyBall.
		if (momos.Count > maxNrMomos) {
			GameObject m = momos[0];
			momos.RemoveAt(0);
			m.GetComponent<BallController> ().DestroyBall ();
		}
	}
}
