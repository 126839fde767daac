// Stand-in for NGUI: UIDragCamera, passes presses and drags on its widget to a draggable camera.
using UnityEngine;

public class UIDragCamera : MonoBehaviour
{
	public UIDraggableCamera draggableCamera;

	void OnPress(bool isPressed)
	{
		if (enabled && draggableCamera != null)
		{
			draggableCamera.Press(isPressed);
		}
	}

	void OnDrag(Vector2 delta)
	{
		if (enabled && draggableCamera != null)
		{
			draggableCamera.Drag(delta);
		}
	}
}
