// Stand-in for NGUI: UITexture, a widget that draws a material's texture.
using UnityEngine;

public class UITexture : UIWidget
{
	[SerializeField] Material mMat;

	public Material material
	{
		get { return mMat; }
		set { mMat = value; }
	}
}
