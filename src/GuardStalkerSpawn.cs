using UnityEngine;

/// <summary>
/// Drops the guard on the same object in from the sky. Spawn shows it SpawnHeight above the spot
/// where it stands in the level, in the air; ChargeDown makes it fall at ChargeSpeed; once it
/// reaches the spot it has landed, the camera shakes and the guard stands guard.
/// </summary>
public class GuardStalkerSpawn : MonoBehaviour
{
	public float SpawnHeight = 60f;
	public float ChargeSpeed = 80f;
	public string FallAnimation = "fly";

	private Vector3 groundPosition;
	private bool hasGroundPosition;
	private bool charging;
	private bool landed;

	public void Spawn()
	{
		if (!hasGroundPosition)
		{
			groundPosition = transform.position;
			hasGroundPosition = true;
		}
		gameObject.SetRecursivelyActive(true);
		transform.position = groundPosition + Vector3.up * SpawnHeight;
		charging = false;
		landed = false;
		Guard guard = GetComponent<Guard>();
		if (guard)
		{
			guard.SetLanded(false);
		}
		Animation anim = animation != null ? animation : GetComponentInChildren<Animation>();
		if (anim != null)
		{
			anim.CrossFade(FallAnimation, .1f);
		}
	}

	public void ChargeDown()
	{
		if (!hasGroundPosition)
		{
			Spawn();
		}
		if (!landed)
		{
			charging = true;
		}
	}

	public bool Landed()
	{
		return landed;
	}

	void Update()
	{
		if (!charging)
		{
			return;
		}
		Vector3 position = transform.position;
		position.y -= ChargeSpeed * Time.deltaTime;
		if (position.y <= groundPosition.y)
		{
			position = groundPosition;
			charging = false;
			landed = true;
		}
		transform.position = position;
		if (landed)
		{
			Guard guard = GetComponent<Guard>();
			if (guard)
			{
				guard.SetLanded(true);
			}
			if (SingletonMonoBehaviour<MomoCam>.Instance)
			{
				SingletonMonoBehaviour<MomoCam>.Instance.CameraShake();
			}
		}
	}
}
