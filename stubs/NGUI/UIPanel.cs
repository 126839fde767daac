// Stand-in for NGUI: UIPanel, the owner of a group of widgets.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	// Static widgets are not checked for movement each frame; nothing is drawn here, so it is kept only.
	public bool widgetsAreStatic = false;
}
