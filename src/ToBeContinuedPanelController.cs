using UnityEngine;

/// <summary>
/// Closing screen of the last level of the story so far. Showing it gives its button the key
/// selection.
/// </summary>
public class ToBeContinuedPanelController : UIPanelController<ToBeContinuedPanelController>
{
	public GameObject ButtonToSelect;

	public override void Show()
	{
		base.Show();
		UICamera.selectedObject = ButtonToSelect;
	}
}
