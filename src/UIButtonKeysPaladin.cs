using UnityEngine;

/// <summary>
/// Key navigation between buttons. NGUI sends OnKey to the selected object; an arrow key with a
/// button linked in that direction moves the selection to it.
/// </summary>
public class UIButtonKeysPaladin : MonoBehaviour
{
	public UIButtonKeysPaladin selectOnDown;

	protected virtual void OnKey(KeyCode key)
	{
		if (!enabled || !gameObject.activeInHierarchy)
		{
			return;
		}
		if (key == KeyCode.DownArrow)
		{
			Select(selectOnDown);
		}
	}

	/// <summary>
	/// A missing or hidden target leaves the selection where it is.
	/// </summary>
	protected void Select(UIButtonKeysPaladin target)
	{
		if (target != null && target.gameObject.activeInHierarchy)
		{
			UICamera.selectedObject = target.gameObject;
		}
	}
}
