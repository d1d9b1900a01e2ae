/*
 * On click, hides the message box assigned in the inspector field.
 */
using UnityEngine;

public class CloseMessageboxButton : MonoBehaviour
{
    public MessageBox theMessageBox;
    void OnClick()
    {
        theMessageBox.HideMessageBox();
    }
}
