// Stand-in for NGUI: UISprite, a widget that shows one sprite of an atlas.
using UnityEngine;

public class UISprite : UIWidget
{
	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName;

	public UIAtlas atlas
	{
		get { return mAtlas; }
		set { mAtlas = value; }
	}

	public string spriteName
	{
		get { return mSpriteName; }
		set { mSpriteName = value; }
	}

	// The atlas entry of the current sprite; null when there is no atlas or no such sprite.
	public UIAtlas.Sprite GetAtlasSprite()
	{
		if (mAtlas == null)
		{
			return null;
		}
		return mAtlas.GetSprite(mSpriteName);
	}
}
