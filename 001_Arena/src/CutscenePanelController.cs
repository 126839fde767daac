using UnityEngine;

/// <summary>
/// Overlay shown while a cutscene plays in a level. The HUD is put away while it is up and brought
/// back when it goes, but only if this panel was the one that put it away.
/// </summary>
public class CutscenePanelController : UIPanelController<CutscenePanelController>
{
	private bool hidHUD;

	public override void Show()
	{
		HUDController hud = SingletonMonoBehaviour<HUDController>.Instance;
		if (hud != null && !hud.Hidden)
		{
			hud.Hide();
			hidHUD = true;
		}
		base.Show();
	}

	public override void Hide()
	{
		base.Hide();
		if (hidHUD)
		{
			hidHUD = false;
			HUDController hud = SingletonMonoBehaviour<HUDController>.Instance;
			if (hud != null)
			{
				hud.Show();
			}
		}
	}
}
