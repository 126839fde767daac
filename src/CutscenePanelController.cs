using UnityEngine;

/// <summary>
/// Overlay shown while a cutscene plays in a level.
/// </summary>
public class CutscenePanelController : UIPanelController<CutscenePanelController>
{
}
