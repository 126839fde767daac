using UnityEngine;

/// <summary>
/// Tints the widgets on this object and below it with color2. The HUD fades its tutorial hints by
/// reading color2, changing its alpha and writing it back; the widgets follow at once, hidden ones
/// too, so a hint shown later starts with the colour last set.
/// </summary>
public class NGUIColorChanger : MonoBehaviour
{
	[SerializeField] private Color mColor2 = Color.white;

	public Color color2
	{
		get { return mColor2; }
		set
		{
			mColor2 = value;
			apply();
		}
	}

	void Start()
	{
		apply();
	}

	private void apply()
	{
		UIWidget[] widgets = GetComponentsInChildren<UIWidget>(true);
		for (int i = 0; i < widgets.Length; i++)
		{
			widgets[i].color = mColor2;
		}
	}
}
