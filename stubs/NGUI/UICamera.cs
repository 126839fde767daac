// Stand-in for NGUI: UICamera, the input camera; here only the registry of the selected object.
// Touches are not read: the host or a test sends OnPress, OnClick, OnDrag and the like with SendMessage.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	static GameObject mSel;

	// Changing the selection tells the old object OnSelect(false) and the new one OnSelect(true).
	public static GameObject selectedObject
	{
		get { return mSel; }
		set
		{
			if (mSel == value)
			{
				return;
			}
			GameObject old = mSel;
			mSel = value;
			if (old != null && old.activeInHierarchy)
			{
				old.SendMessage("OnSelect", false, SendMessageOptions.DontRequireReceiver);
			}
			if (mSel != null && mSel == value && mSel.activeInHierarchy)
			{
				mSel.SendMessage("OnSelect", true, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
