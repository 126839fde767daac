using UnityEngine;

/// <summary>
/// The Pachinko ball. In the Physics state it rolls freely; in a cutscene it is held still;
/// disabled it is held still and not drawn.
/// </summary>
public class Roller : MonoBehaviour
{
	[SerializeField]
	RollerState state = RollerState.Physics;

	void Start()
	{
		apply();
	}

	void apply()
	{
		if (rigidbody != null)
		{
			if (state != RollerState.Physics && !rigidbody.isKinematic)
			{
				rigidbody.velocity = Vector3.zero;
			}
			rigidbody.isKinematic = state != RollerState.Physics;
		}
		if (renderer != null)
		{
			renderer.enabled = state != RollerState.Disabled;
		}
	}
}
