/*
 * A reusable floating score label. Start caches its components and hides it. Popup places the
 * label, tilts it to the main camera's pitch, shows the number and starts a coroutine that lifts
 * it for ShowTime seconds, then hides it and hands it back to PointsManager's queue. Popup relies
 * on Start having run first.
 */
using UnityEngine;
using System.Collections;

public class PointsPling : MonoBehaviour {

    GameObject _localGO;
    Transform _localTransform;
    TextMesh _localTextMesh;

    public float ShowTime = 1f;
    public float UpwardsSpeed = 10;

    // Use this for initialization
    void Start () {
        _localGO = gameObject;
        _localTransform = transform;
        _localTextMesh = GetComponent<TextMesh>();

        _localGO.SetRecursivelyActive(false);
    }

    // Update is called once per frame
    void Update () {
	
    }

    public void Popup( int points, Vector3 position ) {
        _localTransform.position = position;

        Vector3 angles = _localTransform.eulerAngles;
        // Only the x angle is copied, so the text tilts with the camera but keeps its own yaw and
        // roll.
        angles.x = Camera.mainCamera.transform.eulerAngles.x;
        _localTransform.eulerAngles = angles;

        _localTextMesh.text = "" + points;

        _localGO.SetRecursivelyActive(true);
        
        StartCoroutine( _pling() );
    }

    IEnumerator _pling() 
    {
        float time = 0f;

        Vector3 pos = _localTransform.position;

        while( time < ShowTime ) 
        {
            time += Time.deltaTime;

            // The height builds up in a local copy. Example: UpwardsSpeed 10 over a ShowTime of 1
            // raises the label about 10 units.
            pos.y += UpwardsSpeed * Time.deltaTime;

            _localTransform.position = pos;

            yield return null;
        }

        _localGO.SetRecursivelyActive(false);
        SingletonMonoBehaviour<PointsManager>.Instance.EnqueuePointsPling(this);
    }
}
