/*
 * Forwards the victory panel's restart, menu and highscore button clicks unchanged to the
 * IngameGUIControllerNgui singleton.
 */
using UnityEngine;

public class VictoryPanelButtonController : MonoBehaviour {
	
	public void OnRestartClick(){
		IngameGUIControllerNgui.Instance.OnRestartClick();
	}
	
	public void OnMenuClick(){
		IngameGUIControllerNgui.Instance.OnMenuClick();
	}
	
	public void OnHighscoresClicked()
	{
		IngameGUIControllerNgui.Instance.OnHighscoresClicked();
	}
}
