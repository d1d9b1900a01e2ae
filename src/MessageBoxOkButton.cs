/*
 * Marks success before hiding, so hiding runs the box's success callbacks.
 */
using UnityEngine;

public class MessageBoxOkButton : MonoBehaviour {
    public MessageBox messageBox;

    void OnClick()
    {
        messageBox.InvokeSuccess();
        messageBox.HideMessageBox();
    }
}
