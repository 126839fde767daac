using UnityEngine;

/// <summary>
/// The pause menu. IngameGUIControllerNgui shows it and pauses the level, and hides it again on
/// resume; the panel itself only takes the key selection.
/// </summary>
public class PausePanelController : UIPanelController<PausePanelController>
{
	// The button that keys start from while the panel is up, usually Resume.
	public GameObject ButtonToSelect;

	public override void Show()
	{
		base.Show();
		// Selected after the children are active, so the button gets its OnSelect.
		UICamera.selectedObject = ButtonToSelect;
	}
}
