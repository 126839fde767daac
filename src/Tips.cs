using System;
using UnityEngine;

/// <summary>
/// Loading Screen Tips
/// </summary>
public class Tips : MonoBehaviour {

	
	public UILabel TextLabel;
	public string[] TipText;


	// Use this for initialization
	void Start () {
	    TextLabel.text = GetRandomTip();
	}


	private string GetRandomTip()
	{
		// Throws if TipText is empty. The upper bound of the int Range is exclusive, so every tip
		// can be picked.
		return TipText[UnityEngine.Random.Range(0, TipText.Length)];
	}

}
