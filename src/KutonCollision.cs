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
        // Only the collision path requires this object's collider to be enabled; the trigger path
        // below reports without that check.
        if (collider.enabled)
        {
            GameObject col = collision.collider.gameObject;
            var layer = col.layer;
            // Only contacts with objects on layer 8 are reported, and Kuton receives this object,
            // not the one hit.
            if (layer == 8)
            {
                Kuton.Instance.OnCollisionWithMomo(gameObject);
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        GameObject col = other.gameObject;
        var layer = col.layer;
        if (layer == 8)
        {
            Kuton.Instance.OnCollisionWithMomo(gameObject);
        }
    }
}
