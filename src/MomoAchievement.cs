/*
 * Base component for achievements, identified by ID and linked to a social-platform achievement.
 * Subclasses override the empty hooks for the events they track.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class MomoAchievement : MonoBehaviour
{
    public string ID;
	public IAchievement iachievement;

    public virtual void OnUpdate() { }
    public virtual void OnFixedUpdate() { }

    public virtual void OnLevelStart() { }
    public virtual void OnLevelComplete() { }
    public virtual void OnTargetHit() { }
    public virtual void OnStarPickup() { }
    public virtual void OnOwlSlain() { }
}
