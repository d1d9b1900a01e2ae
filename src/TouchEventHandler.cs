/*
 * Relays this object's press and click callbacks as events and keeps MultitouchHandler's list of
 * held buttons and the last pressed one. OnPushed fires before the list is updated. OnClicked
 * fires only if this object was pressed last and no buttons are still held.
 */
using UnityEngine;

public class TouchEventHandler : MonoBehaviour {
    public delegate void ClickAction ();
    public delegate void PushAction (bool pushed);
    
    public event ClickAction OnClicked;
    public event PushAction OnPushed;
    
    private void OnPress (bool pressed) {
        if (OnPushed != null) {
            OnPushed (pressed);
        }

        if (pressed) {
            MultitouchHandler.pushedButtons.Add (gameObject);
        } else {
            MultitouchHandler.pushedButtons.Remove (gameObject);
        }
        MultitouchHandler.lastPushedButton = gameObject;
    }


    private void OnClick () {
        if  (MultitouchHandler.lastPushedButton == gameObject && MultitouchHandler.pushedButtons.Count < 1 &&
        OnClicked != null) {
            OnClicked ();
        }
    }
}
