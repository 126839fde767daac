using UnityEngine;

/// <summary>
/// A trigger volume that fires each time Momo passes into it.
/// </summary>
public class PassTroughTrigger : GameTrigger
{
	void OnTriggerEnter(Collider other)
	{
		if (isMomo(other.gameObject))
		{
			trigger();
		}
	}
}
