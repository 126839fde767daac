// Stand-in for NGUI: SpringPosition, moves its object smoothly to a target position, then stops.
using UnityEngine;

public class SpringPosition : MonoBehaviour
{
	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public bool worldSpace = false;

	void Update()
	{
		Vector3 pos = worldSpace ? transform.position : transform.localPosition;
		// The remaining distance shrinks by the same share per second whatever the frame length.
		float t = 1f - (float)System.Math.Exp(-strength * Time.deltaTime);
		pos = Vector3.Lerp(pos, target, t);
		if ((pos - target).sqrMagnitude < 0.0001f)
		{
			pos = target;
			enabled = false;
		}
		if (worldSpace)
		{
			transform.position = pos;
		}
		else
		{
			transform.localPosition = pos;
		}
	}
}
