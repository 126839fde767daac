using UnityEngine;

/// <summary>
/// A turret guard that closes in on Momo between its throws: it walks toward the ball at
/// HomingSpeed until it is MinDistance away, and stands still while it throws.
/// </summary>
public class HomingTurretGuard : TurretGuard
{
	public float HomingSpeed = 15f;
	public float MinDistance = 20f;

	protected override void UpdateGuard()
	{
		if (!throwing && momo)
		{
			Vector3 toMomo = momo.transform.position - transform.position;
			toMomo.y = 0;
			float distance = toMomo.magnitude;
			if (distance > MinDistance)
			{
				float step = Mathf.Min(HomingSpeed * Time.deltaTime, distance - MinDistance);
				transform.position += toMomo / distance * step;
			}
		}
		base.UpdateGuard();
	}
}
