using UnityEngine;

/// <summary>
/// Put on a widget that lies on top of a carousel, so that dragging the widget drags the carousel
/// and letting go lets the carousel snap, as if the carousel itself had been touched.
/// </summary>
public class DragOtherNGUIObject : MonoBehaviour
{
	public UICarousel DraggableObject;

	void OnDrag(Vector2 delta)
	{
		if (DraggableObject != null)
		{
			DraggableObject.Drag(delta);
		}
	}

	void OnPress(bool isPressed)
	{
		if (DraggableObject != null && !isPressed)
		{
			DraggableObject.Release();
		}
	}
}
