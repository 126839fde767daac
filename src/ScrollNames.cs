/*
 * Scrolls this object upward at ScrollSpeed units per second and offers a way back to the main
 * menu that requests the load only once.
 */
using UnityEngine;

public class ScrollNames : MonoBehaviour {

    public float ScrollSpeed = 2f;
    public float EndPos = 15400f;

    bool loading = false;
    // Update is called once per frame
    void Update () {
        transform.Translate(Vector3.up * ScrollSpeed * Time.deltaTime);

    }

    public void BackToMainMenu()
    {
        if( !loading ) 
        {
            SingletonMonoBehaviour<GameManager>.Instance.LoadMain();
            loading = true;
        }
    }
}
