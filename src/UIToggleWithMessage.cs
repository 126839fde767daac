/*
 * A toggle that shows a popup message for the new state on every click.
 */
using UnityEngine;

public class UIToggleWithMessage : UIToggle
{
    public GameObject PopUpPrefab;
    public string[] Messages;

    private GameObject popUp;
    
    public override int ToggleIntClick()
    {
        // Extra states reuse the last message, while toggleValue keeps the unclamped value.
        int state = Mathf.Clamp(base.ToggleIntClick(), 0, Messages.Length - 1);
        createPopUp(Messages[state]);
        return state;
    }


    void createPopUp(string message)
    {
        // Any earlier popup is removed, so only one shows at a time.
        if (popUp != null)
            Destroy(popUp.gameObject);

        popUp = (GameObject)Instantiate(PopUpPrefab);

        popUp.GetComponentInChildren<UIPopUp>().message = message;

        popUp.transform.position = transform.position;
    }
}
