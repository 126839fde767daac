/*
 * Paints each mip level of the material's main texture in its own solid color, so the level in use
 * can be seen on screen. Buttons switch the global texture limit between full and half resolution.
 */
using UnityEngine;

public class MipMipTest : MonoBehaviour {

	string size = "512";
	// Use this for initialization
	void Start () {

		Texture2D texture = (Texture2D)renderer.material.GetTexture("_MainTex");
		Color[] colors = new Color[]{
			new Color(1,0,0),
			new Color(0,1,0),
			new Color(0,0,1),
			new Color(1,1,0),
			new Color(0,1,1),
			new Color(1,0,1),
			new Color(0,0,0),
			new Color(1,1,1),
			new Color(0.5f,0.5f,0.5f),
			new Color(0.5f,0,0.5f),
			new Color(0,0.5f,0),
			new Color(0,0.2f,0)};
		// Level i takes colors[i]: level 0 red, level 1 green, level 2 blue. GetPixels and
		// SetPixels need a readable texture.
		for (int i = 0; i < texture.mipmapCount; i++) {
			Color[] pixel = texture.GetPixels (i);
			for(int k=0;k<pixel.Length;k++){
				pixel[k] = colors[i];
			}
			texture.SetPixels (pixel, i);
		}
		// Passing false uploads the texture without rebuilding mipmaps, so the painted levels are
		// kept.
		texture.Apply (false);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnGUI() {
		size = GUI.TextArea (new Rect (0, 0, 300, 50), size);
		if(GUI.Button(new Rect(0,60,300,50),"HD")){
			QualitySettings.masterTextureLimit = 0;
		}

		if(GUI.Button(new Rect(0,120,300,50),"SD")){
			QualitySettings.masterTextureLimit = 1;
		}
	}
}
