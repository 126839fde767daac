/*
 * Triggers the attached EnemyTarget once when its collider named "standard" is hit hard enough,
 * also playing a sound and, if an animation is set, its clip.
 */
using UnityEngine;

class LookAtEnemy : MonoBehaviour
{
    public Animation anim;
    EnemyTarget target;
    public AudioClip Sound;
    // Use this for initialization
    void Start()
    {
        target = GetComponent<EnemyTarget>();
    }
    void OnCollisionEnter(Collision c)
    {
        if (c.contacts[0].thisCollider.name == "standard")
        {
			// A squared threshold of 4000 means a summed impact force above about 63.2.
			if(c.impactForceSum.sqrMagnitude > 4000 && target != null && !target.IsTriggered)
			{
                if (anim != null)
                {
                    anim.Play("Take 001");
                    foreach (Collider col in GetComponentsInChildren<Collider>())
                    {
                        col.enabled = false;
                    }
                }
				AudioManager.Instance.Play(Sound);
				target.TriggerNow();
			}
        }
    }
}
