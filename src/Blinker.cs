using UnityEngine;
using System.Collections;

public class Blinker : MonoBehaviour
{
	public GameObject blinker;
	
	// Use this for initialization
	void Start ()
	{
		StartCoroutine(blinky());
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	/// <summary>
	/// Toggles every 0.2 s, eleven times over 2.2 s. The odd count leaves the object in the
	/// opposite state from where it started.
	/// </summary>
	IEnumerator blinky()
	{
		int i = 0;
		while (i < 11) {
			yield return new WaitForSeconds(0.2f);	
			blinker.SetRecursivelyActive(!blinker.activeSelf);
			i++;
		}
	}
}
