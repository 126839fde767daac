// Stand-in for NGUI: UIAtlas, a material and the list of sprites cut from its texture.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	[Serializable]
	public class Sprite
	{
		public string name;
		public Rect outer = new Rect(0f, 0f, 1f, 1f);
	}

	[SerializeField] Material material;
	[SerializeField] List<Sprite> sprites = new List<Sprite>();

	public Material spriteMaterial
	{
		get { return material; }
		set { material = value; }
	}

	public Sprite GetSprite(string name)
	{
		if (string.IsNullOrEmpty(name) || sprites == null)
		{
			return null;
		}
		for (int i = 0; i < sprites.Count; i++)
		{
			Sprite s = sprites[i];
			if (s != null && s.name == name)
			{
				return s;
			}
		}
		return null;
	}
}
