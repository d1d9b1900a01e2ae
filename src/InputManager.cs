/*
 * Turns gestures from a Control into calls on subscribed handlers. Awake sets the scene-wide
 * instance, picks a SwipeControl and seeds one null handler per supported action. Nothing is
 * dispatched until SetEnabled(true). After that the control is polled either in OnGUI (realtime
 * mode, the default) or in Update, and the handler for the returned action, if any, is invoked.
 */
using UnityEngine;
using System.Collections.Generic;

public class InputManager : MonoBehaviour {

    #region Types

    public delegate void InputHandler();

    #endregion

    #region Static Variables

    private static InputManager instance;

    #endregion

    #region Private Variables

    private Control control;

    #endregion

    #region Public Properties

    public static InputManager Instance {
        get { return instance; }

    }
    public static Control InputControl {
        get { return instance.control; }

    }
    #endregion

    #region Unity Callbacks

    void Awake () {
        instance = this;

        control = new SwipeControl ();
        // SwipeControl reads Event.current, which holds mouse events during OnGUI, so this default
        // polls it there.
        useRealtimeInput = true;

        inputHandleDictionary = new Dictionary<Control.ActionType, InputHandler> ();
        // Only the seven keys added here exist, so Subscribe or Unsubscribe with any other action
        // makes the indexer throw.
        inputHandleDictionary.Add (Control.ActionType.Tap, null);
        inputHandleDictionary.Add (Control.ActionType.DoubleTap, null);
        inputHandleDictionary.Add (Control.ActionType.DownSwipe, null);
        inputHandleDictionary.Add (Control.ActionType.UpSwipe, null);
        inputHandleDictionary.Add (Control.ActionType.LeftSwipe, null);
        inputHandleDictionary.Add (Control.ActionType.RightSwipe, null);
        inputHandleDictionary.Add (Control.ActionType.DeviceBackButtonPress, null);
    }

    public bool useRealtimeInput;
    private bool inputEnabled = false;

    public void SetEnabled (bool value) {
        inputEnabled = value;
    }

    void Update () {
        if (!inputEnabled) {
            return;
        }
        if (!useRealtimeInput) {
            Control.ActionType recognizedGesture = control.GetAction ();

            // The action may be any value ComboHandler returns, so it is looked up in the
            // dictionary before invoking.
            if (inputHandleDictionary.ContainsKey (recognizedGesture) && inputHandleDictionary [recognizedGesture] != null) {
                inputHandleDictionary [recognizedGesture].Invoke ();
            }
        }
    }

    void OnGUI () {
        if (!inputEnabled) {
            return;
        }
        if (useRealtimeInput) {
            // OnGUI can run several times per frame, once per GUI event, so realtime mode sees
            // each mouse event.
            Control.ActionType recognizedGesture = control.GetAction ();

            if (recognizedGesture != Control.ActionType.None) {
                if (inputHandleDictionary.ContainsKey (recognizedGesture) && inputHandleDictionary [recognizedGesture] != null) {
                    inputHandleDictionary [recognizedGesture].Invoke ();
                    recognizedGesture = Control.ActionType.None;
                }

            }
        }
    }

    #endregion

    #region Public Members

    public void Subscribe (InputHandler inputHandler, Control.ActionType actionType) {
        // Adding to a null entry yields just the new handler, so the first subscription needs no
        // special case.
        inputHandleDictionary [actionType] += inputHandler;

    }

    public void Unsubscribe (InputHandler inputHandler, Control.ActionType actionType) {
        if (inputHandleDictionary [actionType] != null) {
            inputHandleDictionary [actionType] -= inputHandler;
        }
    }

    #endregion

    #region Helpers

    Dictionary<Control.ActionType, InputHandler> inputHandleDictionary;

    #endregion
}
