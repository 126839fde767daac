using UnityEngine;

/// <summary>
/// Arena wave requires all targets to be hit.
/// </summary>
public class PrecisionStrikeArenaWave : ArenaWave {
    int targetsHit;
    int totalTargets;
    
    /// <summary>
    /// Attaches the precision strike event handlers to all game triggers.
    /// </summary>
    protected override void attachEvents() {
        if (Triggers != null) {
            foreach(GameTrigger trigger in Triggers) {
                trigger.Triggered += new TriggerEvent(precision_Triggered);
            }
            
            // The wave needs one hit per trigger; with no triggers the total stays zero.
            totalTargets = Triggers.Length;
        }
    }
    
    void precision_Triggered (GameTrigger trigger, System.EventArgs args)
    {
        // Counts only events whose origin reports a hit; the args must be precision strike args or
        // the cast throws.
        if (((PrecisionStrikeTargetEventArgs)args).origin.hit) {
            targetsHit ++;
            
            // Equality fires completion once, when the last target is hit.
            if (targetsHit == totalTargets)
                ArenaWaveGenerator.Instance.WaveCompleted();
        }
    }
}
