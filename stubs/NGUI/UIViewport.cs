// Stand-in for NGUI: UIViewport, the screen area of a second camera, given by two corner objects.
using UnityEngine;

public class UIViewport : MonoBehaviour
{
	public Transform topLeft;
	public Transform bottomRight;
}
