// Stand-in for NGUI: UIDraggableCamera, a camera moved by dragging the widgets that point at it.
using UnityEngine;

public class UIDraggableCamera : MonoBehaviour
{
	// Movement per unit of drag on each axis; 0 locks an axis.
	public Vector2 scale = Vector2.one;

	// A press stops a spring that is still moving the camera, so it does not fight the drag.
	public void Press(bool isPressed)
	{
		if (isPressed)
		{
			SpringPosition sp = GetComponent<SpringPosition>();
			if (sp != null)
			{
				sp.enabled = false;
			}
		}
	}

	// The camera moves against the drag, so the content follows the finger.
	public void Drag(Vector2 delta)
	{
		Vector3 pos = transform.localPosition;
		pos.x -= delta.x * scale.x;
		pos.y -= delta.y * scale.y;
		transform.localPosition = pos;
	}
}
