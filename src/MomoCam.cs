using UnityEngine;

/// <summary>
/// The table camera. It keeps the offset it starts with from the ball (the object tagged Momo),
/// follows it smoothly, and can shake.
/// </summary>
public class MomoCam : SingletonMonoBehaviour<MomoCam>
{
	public Transform Target;
	public float FollowSpeed = 5f;
	public float ShakeDuration = 0.5f;
	public float ShakeAmount = 1.5f;

	Vector3 _offset;
	bool _hasOffset;
	Vector3 _followPosition;
	float _shakeTimer;

	void Start()
	{
		_followPosition = transform.position;
		findTarget();
	}

	/// <summary>
	/// The point the camera follows: the ball's position, or the camera's own while there is no
	/// ball.
	/// </summary>
	public Vector3 GetTarget()
	{
		findTarget();
		if (Target != null)
		{
			return Target.position;
		}
		return transform.position;
	}

	public void CameraShake()
	{
		_shakeTimer = ShakeDuration;
	}

	void LateUpdate()
	{
		findTarget();
		if (Target != null)
		{
			_followPosition = Vector3.Lerp(_followPosition, Target.position + _offset, Mathf.Clamp01(FollowSpeed * Time.deltaTime));
		}
		Vector3 shake = Vector3.zero;
		if (_shakeTimer > 0f)
		{
			// The shake dies down linearly over ShakeDuration.
			float strength = ShakeAmount * _shakeTimer / ShakeDuration;
			shake = new Vector3(Random.Range(-strength, strength), Random.Range(-strength, strength), Random.Range(-strength, strength));
			_shakeTimer -= Time.deltaTime;
		}
		transform.position = _followPosition + shake;
	}

	void findTarget()
	{
		if (Target == null)
		{
			GameObject momo = GameObject.FindGameObjectWithTag("Momo");
			if (momo != null)
			{
				Target = momo.transform;
			}
		}
		if (Target != null && !_hasOffset)
		{
			_offset = transform.position - Target.position;
			_followPosition = transform.position;
			_hasOffset = true;
		}
	}
}
