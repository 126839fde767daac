using UnityEngine;

/// <summary>
/// Key navigation for a button inside a carousel: left and right select the neighbouring button
/// and scroll the carousel one item along, so the selected button is always the centred one.
/// Down is handled as for any button.
/// </summary>
public class UIButtonKeysPaladinCarousel : UIButtonKeysPaladin
{
	public UIButtonKeysPaladinCarousel selectOnLeft;
	public UIButtonKeysPaladinCarousel selectOnRight;
	public UICarousel carousel;

	protected override void OnKey(KeyCode key)
	{
		if (!enabled || !gameObject.activeInHierarchy)
		{
			return;
		}
		switch (key)
		{
			case KeyCode.LeftArrow:
				step(selectOnLeft, -1);
				break;
			case KeyCode.RightArrow:
				step(selectOnRight, 1);
				break;
			default:
				base.OnKey(key);
				break;
		}
	}

	/// <summary>
	/// Ignored while the carousel takes no input (unlock animation, level starting) and while it
	/// has no selection (index -1 during a drag).
	/// </summary>
	private void step(UIButtonKeysPaladinCarousel target, int direction)
	{
		if (target == null)
		{
			return;
		}
		if (carousel != null)
		{
			if (!carousel.Interactive || carousel.SelectedIndex < 0)
			{
				return;
			}
			carousel.SetSelectedIndex(carousel.SelectedIndex + direction, true);
		}
		Select(target);
	}
}
