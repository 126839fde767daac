/*
 * Pushes rigidbodies that enter this trigger and pass the layer mask, with one impulse per entry.
 * Accelerate sizes the impulse from mass and Speed, or from the ball's current speed, and may
 * clear the ball's velocity and move it. It then pushes the ball along the trigger's forward,
 * along the ball's own travel direction, or toward Target, and plays a random sound. _pinball,
 * impulse and ballDirection are overwritten on each entry.
 */
using UnityEngine;

public class Accelerator : MonoBehaviour
{
    public AcceleratorType Type;
    public int Speed;

    public AudioClip[] Sounds;

    public bool teleportToAxis = false;
    public bool teleportToCenter = false;

    public bool DoNotAlterVelocity = false;
    public bool DoNotAlterDirection = false;
    public bool DoNotAlterAngularVelocity = true;

    public Transform Target;    //if this is not null, then all the balls that hit the accelerator are accelerated towards this object

    public LayerMask LayerMask = (1 << GameTrigger.MomoLayer) | (1 << 12);

    // State
    private int ballLayer;
    private int extraBallLayer;

    private GameObject _pinball;

    private int impulse;
    private Vector3 ballDirection;

    void OnTriggerEnter(Collider c)
    {
        if (PhysicsP.CheckWithLayerMask(c, this.LayerMask))
        {
            this.Accelerate(c);
        }
    }

    private void Accelerate(Collider c)
    {
        _pinball = c.gameObject;

        float mass = _pinball.rigidbody.mass;
        mass *= 2.5f;

        // Mass is scaled by 2.5 and the product is truncated to int, so mass 1 with Speed 10 gives
        // 25, and mass 0.3 with Speed 3 gives 2.
        impulse = (int)(mass * Speed);

        if (DoNotAlterVelocity)
        {
            impulse = (int)(_pinball.rigidbody.velocity.magnitude);
        }

        if (DoNotAlterDirection)
        {
            // This is read before the switch below can zero the velocity, which would leave a zero
            // direction.
            ballDirection = _pinball.rigidbody.velocity.normalized;
        }

        switch (this.Type)
        {
            // SetForce and any unlisted value stop the ball so the impulse alone sets its speed,
            // while AddForce keeps its existing velocity.
            case AcceleratorType.SetForce:                
            default:
                if (!_pinball.rigidbody.isKinematic)
                {
                    _pinball.rigidbody.velocity = Vector3.zero;
                }
                break;
            case AcceleratorType.AddForce:
                break;
        }

        if (teleportToAxis)
        {
            Vector3 localBall = transform.InverseTransformPoint(c.transform.position);
            // Dropping the local x offset snaps the ball onto the trigger's local YZ plane.
            localBall.x = 0f;
            _pinball.rigidbody.position = transform.TransformPoint(localBall);
        }
        else if (teleportToCenter)
        {
            _pinball.rigidbody.position = collider.bounds.center;
        }

        // Target takes precedence over DoNotAlterDirection.
        if (Target == null)
        {
            if (DoNotAlterDirection)
            {
                _pinball.rigidbody.AddForce(ballDirection * impulse, ForceMode.Impulse);
            }
            else
            {
                _pinball.rigidbody.AddForce(this.transform.forward * impulse, ForceMode.Impulse);
            }
        }
        else
        {
            _pinball.rigidbody.AddForce((Target.position - _pinball.rigidbody.position).normalized * impulse, ForceMode.Impulse);
        }

        if (!DoNotAlterAngularVelocity)
        {
            _pinball.rigidbody.angularVelocity = Vector3.zero;
        }

        if (Sounds.Length > 0)
        {
            AudioManager.Instance.Play(Sounds[Random.Range(0, Sounds.Length)]);
        }
    }
}
