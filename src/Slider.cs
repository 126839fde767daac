/*
 * Works as a conveyor: it lines up one instance of each prefab evenly along axis, centred on this
 * object, and moves them all along axis at velocity units per second. An instance that gets
 * farther than half of length from the centre wraps to the opposite end.
 */
using UnityEngine;
using System.Collections.Generic;

public class Slider : MonoBehaviour
{
	public GameObject[] objects;
	private GameObject objectsParent;

	public float length = 120;
	public float velocity = 10.0f;
	
	public Vector3 axis = new Vector3(1,0,0);
	
	public int maxOffset = 1;

	private float blocksize = 1;

	private List<GameObject> spawnedObjects = new List<GameObject>();
	
	// Use this for initialization
	void Start ()
	{
		// For example, 4 prefabs over a length of 120 give a spacing of 30.
		blocksize = length / objects.Length;
		objectsParent = new GameObject();
		int i;
		for (i = 0; i < objects.Length; i++)
		{
			CreateSpawnObject(i);
		}
	}

	private void CreateSpawnObject(int index)
	{
		GameObject spawnObject = (GameObject)Instantiate(objects[index]);
		spawnObject.transform.localScale = Vector3.one;
		spawnObject.transform.parent = objectsParent.transform;
		// starting point for spawn object:
		float offset = - (objects.Length - 1.0f)/2.0f + index;
		// Offsets run from -(n-1)/2 to (n-1)/2, so 4 prefabs with spacing 30 sit at -45, -15, 15
		// and 45.
		spawnObject.transform.position = transform.position + offset * blocksize * axis;
		spawnedObjects.Add(spawnObject);
	}
	
	// Update is called once per frame
	void Update ()
	{
		float distance = velocity * Time.deltaTime;
		foreach(GameObject o in spawnedObjects)
		{
			MoveSpawnObject(o, distance);
		}
	}

	private void MoveSpawnObject(GameObject spawnObject, float distance)
	{
		// Movement and wrapping follow axis, as the starting layout does.
		Vector3 pos = spawnObject.transform.position + axis * distance;
		if (Vector3.Distance(pos, transform.position) > 0.5f * length)
		{
			// The wrap side follows the travel direction: moving forward re-enters at the back
			// end, and a negative velocity re-enters at the front end.
			if (distance > 0)
			{
				pos = transform.position - axis * 0.5f * length;
			}
			else
			{
				pos = transform.position + axis * 0.5f * length;
			}
		}
		spawnObject.transform.position = pos;
	}
}
