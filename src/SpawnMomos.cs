/*
 * Test spawner that pairs every ball with its own copy of the right flipper, placed on a dedicated
 * physics layer starting at 12. Balls are launched at set fixed-step intervals. Space toggles
 * spawning, and R clears balls, flippers and leftover helper objects. The flipper template and the
 * next layer number are static, so all spawners share them.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpawnMomos : MonoBehaviour {
	
	public GameObject Momo;
	public int StartDelay;
	public int waitNrOfFixedUpdate;
	private int _counter;
	public GameObject direction;
	public int maxNrMomos;
	private static GameObject flipper;
	
	private List<GameObject> momos;
	private List<GameObject> flippers = new List<GameObject>();
	static int layerNbr = 12;
	
	bool spawn = true;
	int startLayer = 12;

	// Use this for initialization
	void Start () {
		// The scene flipper becomes the template, and _spawnMomo switches it off so only the
		// clones act.
		if (GameObject.Find ("Right Flipper_prefab") != null) {
			flipper = GameObject.Find ("Right Flipper_prefab");
		}
		momos = new List<GameObject> ();
	
	}
	
    GameObject _spawnMomo()
    {
        if (flipper != null) {
			flipper.SetRecursivelyActive(false);
		}
        GameObject blobMomo = (GameObject)Instantiate(Momo);
        Rigidbody momoPhysics = blobMomo.GetComponent<BallController>().PinballRigidBody;
		// Takes one object named "New Game Object", renames it and parents it to the new ball, so
		// later searches skip it.
		GameObject new_go = GameObject.Find ("New Game Object");
		if (new_go != null) {
			new_go.name="tester";
			new_go.transform.parent = blobMomo.transform;
		}
		
		GameObject new_go_shadow = GameObject.Find ("shadow");
		if (new_go_shadow != null) {
			DestroyImmediate(new_go_shadow);
		}
		
		
        // The ball is instantiated at its prefab pose and then moved to the spawner. The direction
        // object's local position, times 100, sets the push.
        blobMomo.transform.position = transform.position;
		momoPhysics.AddForce(direction.transform.localPosition * 100);
        return blobMomo;
    }
	
    void IgnoreAllLayers() {
    }

	// Update is called once per frame
	void FixedUpdate () {
		if (Input.GetKeyUp (KeyCode.Space)) {
			spawn = !spawn;
		}
		// Layers 12 to 30 allow at most 19 ball-flipper pairs before spawning stops.
		if (spawn && layerNbr <= 30) {
			// The counter runs from 0 to waitNrOfFixedUpdate − 1. A ball spawns only when
			// StartDelay falls in that range, once per cycle. With StartDelay 5 and a wait of 50,
			// that is on the 6th step and every 50 steps after.
			if(_counter == StartDelay)
			{
				GameObject mm = _spawnMomo();
				momos.Add(mm);
				Rigidbody curMomo = mm.GetComponent<BallController>().PinballRigidBody;
				// Only the rigidbody's object and the flipper's root and first child are put on
				// this layer.
				curMomo.gameObject.layer = layerNbr;

				GameObject flip = (GameObject)Instantiate(flipper,flipper.transform.position,flipper.transform.rotation);
				flip.SetRecursivelyActive (true);
				flip.layer = layerNbr;
				flip.transform.GetChild(0).gameObject.layer = layerNbr;
				flippers.Add(flip);
				layerNbr++;
			}
			_counter++;
            if(_counter == waitNrOfFixedUpdate)
            {
                _counter = 0;
            }
		}

        if (Input.GetKeyDown(KeyCode.R))
        {
            foreach (var momo in momos)
            {
                Destroy(momo);
            }
            momos.Clear();
            foreach (var flip in flippers)
            {
                Destroy(flip);
            }
            flippers.Clear();
            bool destroy = true;
            // DestroyImmediate keeps Find from returning the same object again.
            while (destroy)
            {
                GameObject g = GameObject.Find("New Game Object");
                if (g == null)
                {
                    destroy = false;
                }
                else
                {
                    DestroyImmediate(g);
                }
            }

            destroy = true;
            while (destroy)
            {
                GameObject g = GameObject.Find("shadow");
                if (g == null)
                {
                    destroy = false;
                }
                else
                {
                    DestroyImmediate(g);
                }
            }

        };
        // The oldest pair is dropped, and the layer count restarts at 12, so later spawns reuse
        // layers from 12 upward.
        if (momos.Count > maxNrMomos) {
			Destroy(momos[0]);
			momos.RemoveAt(0);
			Destroy(flippers[0]);
			flippers.RemoveAt(0);
			layerNbr = startLayer;
		}
	}
}
