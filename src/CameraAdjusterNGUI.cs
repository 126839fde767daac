using UnityEngine;

/// <summary>
/// The UI is laid out for 2048x1536. The game area keeps that height on screens wider than 4:3
/// and that width on narrower ones; the other side follows the screen's aspect.
/// </summary>
public class CameraAdjusterNGUI : MonoBehaviour
{
	const float DesignWidth = 2048f;
	const float DesignHeight = 1536f;

	public static float GameWidth = DesignWidth;
	public static float GameHeight = DesignHeight;

	void Awake()
	{
		if (Screen.width <= 0 || Screen.height <= 0)
		{
			return;
		}
		float aspect = (float)Screen.width / (float)Screen.height;
		if (aspect >= DesignWidth / DesignHeight)
		{
			GameHeight = DesignHeight;
			GameWidth = DesignHeight * aspect;
		}
		else
		{
			GameWidth = DesignWidth;
			GameHeight = DesignWidth / aspect;
		}
	}
}
