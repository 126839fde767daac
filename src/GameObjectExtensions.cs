using UnityEngine;

public static class GameObjectExtensions {

	/// <summary>
	/// Sets the object and everything below it. The children are set while the object is
	/// inactive, so the enable and disable messages run once, from the top down.
	/// </summary>
	public static void SetRecursivelyActive(this GameObject gameObject, bool active)
	{
		if (active)
		{
			SetChildrenActive(gameObject, true);
			gameObject.SetActive(true);
		}
		else
		{
			gameObject.SetActive(false);
			SetChildrenActive(gameObject, false);
		}
	}

	/// <summary>
	/// Sets everything below the object but leaves the object itself as it is, so its own
	/// scripts keep running.
	/// </summary>
	public static void SetChildrenActive(this GameObject gameObject, bool active)
	{
		Transform parent = gameObject.transform;
		// Copied first, since a message sent while setting may move children.
		Transform[] children = new Transform[parent.childCount];
		for (int i = 0; i < children.Length; i++)
		{
			children[i] = parent.GetChild(i);
		}
		for (int i = 0; i < children.Length; i++)
		{
			if (children[i] != null)
			{
				SetRecursivelyActive(children[i].gameObject, active);
			}
		}
	}
}
