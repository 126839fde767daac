// Stand-in for NGUI: UILabel, a widget that shows a line of text.
using UnityEngine;

public class UILabel : UIWidget
{
	[SerializeField] string mText = "";

	public string text
	{
		get { return mText; }
		set { mText = (value != null) ? value : ""; }
	}
}
