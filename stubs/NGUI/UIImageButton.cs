// Stand-in for NGUI: UIImageButton, a button that swaps its sprite when hovered or pressed.
using UnityEngine;

public class UIImageButton : MonoBehaviour
{
	public UISprite target;
	public string normalSprite;
	public string hoverSprite;
	public string pressedSprite;

	bool mHovered;

	void OnEnable()
	{
		if (target == null)
		{
			target = GetComponentInChildren<UISprite>();
		}
		UpdateImage();
	}

	public void UpdateImage()
	{
		if (target != null)
		{
			target.spriteName = mHovered ? hoverSprite : normalSprite;
		}
	}

	void OnHover(bool isOver)
	{
		mHovered = isOver;
		UpdateImage();
	}

	void OnPress(bool pressed)
	{
		if (pressed)
		{
			if (target != null)
			{
				target.spriteName = pressedSprite;
			}
		}
		else
		{
			UpdateImage();
		}
	}
}
