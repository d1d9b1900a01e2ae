/*
 * Modal message box. ShowMessage fills the title and text, shows only the button child named after
 * the chosen MessageBoxButton value, and adds optional success and cancel callbacks. A button
 * handler can call InvokeSuccess before HideMessageBox. Hiding then runs the success callbacks if
 * success was marked and the cancel callbacks otherwise, and clears both so the next ShowMessage
 * starts fresh.
 */
using System;
using UnityEngine;

public class MessageBox : MonoBehaviour {
    public delegate void MessageBoxAction();
    event MessageBoxAction onSuccess;
    event MessageBoxAction onCancel;

    [Beebyte.Obfuscator.Skip]
    public enum MessageBoxButton
    {
        none = 0,
        okButton = 1,      // OK
        cancel = 2,        // Cancel
        defaultOkCancel = 3, // OK + Cancel
        connectFB = 4,      // Connect to fb
        YesNo = 5           // Yes / No
    }

    public GameObject okButton;
    [SerializeField] UILabel message;
    [SerializeField] UILabel title;
    public GameObject messagePanel;
    public Transform buttonsHolder;

    bool isSuccessful;

    public void ShowMessage(string boxTitle, string theMessage, MessageBoxButton typeOfButton, MessageBoxAction successEvent = null, MessageBoxAction cancelEvent = null)
    {
        messagePanel.SetActive(true);
        title.text = boxTitle;
        message.text = theMessage;

        // Children are matched by the enum's ToString, so YesNo shows the child named YesNo, and
        // every other child stays hidden.
        for (int i = 0; i < buttonsHolder.transform.childCount; i ++) {
            Transform child = buttonsHolder.GetChild(i);
            child.gameObject.SetActive(false);
            if (child.name.Equals(typeOfButton.ToString()))
            {
                child.gameObject.SetActive(true);
            }
        }

        gameObject.SetActive(true);

        // Callbacks are added with +=, so if ShowMessage is called twice before a hide, both sets
        // run on that hide.
        if (successEvent != null)
        {
            onSuccess += successEvent;
        }
        if (cancelEvent != null)
        {
            onCancel += cancelEvent;
        }
        // Reset on each show, so only an InvokeSuccess after this point selects the success path.
        isSuccessful = false;

    }

    public void InvokeSuccess()
    {
        isSuccessful = true;
    }

    public void HideMessageBox()
    {
        messagePanel.SetActive(false);

        for (int i = 0; i < buttonsHolder.childCount; i ++)
        {
            Transform child = buttonsHolder.GetChild(i);
            child.gameObject.SetActive(false);
        }

        if (!isSuccessful && onCancel != null)
        {
            onSuccess = null;
            onCancel.Invoke();
        }
        else if (isSuccessful && onSuccess != null)
        {
            onCancel = null;
            onSuccess.Invoke();
        }

        onCancel = null;
        onSuccess = null;
        gameObject.SetActive(false);
    }

}
