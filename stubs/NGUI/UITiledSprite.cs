// Stand-in for NGUI: UITiledSprite, a sprite repeated to fill its size.
using UnityEngine;

public class UITiledSprite : UISprite
{
}
