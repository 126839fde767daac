using UnityEngine;

/// <summary>
/// Closing screen of the last level of the story so far. Its OK leaves the level for the menu the
/// same way the in-game menu button does.
/// </summary>
public class ToBeContinuedPanelController : UIPanelController<ToBeContinuedPanelController>
{
	public GameObject ButtonToSelect;

	public override void Show()
	{
		base.Show();
		UICamera.selectedObject = ButtonToSelect;
	}

	public void OnOKClick()
	{
		Hide();
		SingletonMonoBehaviour<IngameGUIControllerNgui>.Instance.OnMenuClick();
	}
}
