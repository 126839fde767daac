/*
 * Forwards contact with objects on the Momo layer to Kuton.Instance, passing this game object,
 * whether it comes as a collision or a trigger.
 */
using UnityEngine;

public class KutonCollision : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    void OnCollisionEnter(Collision collision)
    {
        // Collisions count only while this object's own collider is enabled; trigger entries below
        // skip that check.
        if (collider.enabled)
        {
            if (collision.collider.gameObject.layer == GameTrigger.MomoLayer)
            {
                Kuton.Instance.OnCollisionWithMomo(gameObject);
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == GameTrigger.MomoLayer)
        {
            Kuton.Instance.OnCollisionWithMomo(gameObject);
        }
    }
}
