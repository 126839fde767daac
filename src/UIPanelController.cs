/*
 * Base for singleton UI panels: Show activates the panel object recursively and Hide deactivates
 * its children, with Hidden recording the last call.
 */
using UnityEngine;

public class UIPanelController<T> : SingletonMonoBehaviour<T> where T : Component
{
    public bool Hidden;

    #region UIBasePanel implementation

    public virtual void Show()
    {
        gameObject.SetRecursivelyActive(true);
        Hidden = false;
    }

    public virtual void Hide()
    {
        gameObject.SetChildrenActive(false);
        Hidden = true;
    }

    #endregion
}
