using UnityEngine;

/// <summary>
/// Something in the way of the flying Momo. Unless Static, it moves along its forward axis at
/// Speed units per second, and is removed once it is far behind the object tagged Momo.
/// </summary>
public class Obstacle : MonoBehaviour
{
	public float Speed;
	public bool Static = true;
	public float RemoveDistanceBehind = 50f;

	GameObject _momo;

	void Start()
	{
		_momo = GameObject.FindGameObjectWithTag("Momo");
	}

	void Update()
	{
		if (!Static)
		{
			transform.position += transform.forward * Speed * Time.deltaTime;
		}
		if (_momo != null && transform.position.z < _momo.transform.position.z - RemoveDistanceBehind)
		{
			Destroy(gameObject);
		}
	}
}
