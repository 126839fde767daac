// Stand-in for NGUI: TweenColor, fades the colour of its widget (or renderer) from one colour to another.
using UnityEngine;

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	UIWidget mWidget;
	Material mMat;
	bool mCached;

	void Cache()
	{
		mCached = true;
		mWidget = GetComponentInChildren<UIWidget>();
		if (mWidget == null && renderer != null)
		{
			mMat = renderer.material;
		}
	}

	public Color color
	{
		get
		{
			if (!mCached)
			{
				Cache();
			}
			if (mWidget != null)
			{
				return mWidget.color;
			}
			if (mMat != null)
			{
				return mMat.color;
			}
			return Color.black;
		}
		set
		{
			if (!mCached)
			{
				Cache();
			}
			if (mWidget != null)
			{
				mWidget.color = value;
			}
			else if (mMat != null)
			{
				mMat.color = value;
			}
		}
	}

	protected override void OnUpdate(float factor)
	{
		color = Color.Lerp(from, to, factor);
	}
}
