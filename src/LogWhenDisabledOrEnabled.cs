/*
 * Logs every enable and disable, with itself as the log context.
 */
using UnityEngine;

public class LogWhenDisabledOrEnabled : MonoBehaviour {
    void OnEnable() {
        Debug.Log("I'm being enabled!",this);
    }
    
    void OnDisable() {
        Debug.Log("I'm being disabled!",this);
    }
}
