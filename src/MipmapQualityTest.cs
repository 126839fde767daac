using UnityEngine;

public class MipmapQualityTest : MonoBehaviour {

	// Use this for initialization
	void Start () {
		QualitySettings.masterTextureLimit = 0;
	}
	
	// Update is called once per frame
	void Update () {
		// The orthographic size is half the screen height, which gives one world unit per pixel.
		// Offsetting by half the screen puts the origin at the top-left corner.
		camera.orthographicSize = Screen.height/2.0f;
		transform.localPosition = new Vector3(Screen.width/2.0f,-Screen.height/2.0f,0);
	}
}
