/*
 * Maps key presses to gesture actions: Escape to the back button, arrows or WASD to swipes, and
 * Space to a double tap.
 */
using UnityEngine;

public class KeyboardControl : Control {
    public KeyboardControl () {
    }

    #region implemented abstract members of Control

    public override ActionType GetAction () {
        // The checks run in this order and the first match returns, so one action is reported per
        // call. GetKeyDown is true only in the frame the key goes down, and ComboHandler may
        // replace the action.
        if ( Input.GetKeyDown(KeyCode.Escape)) {
            return ComboHandler.GetCombo (ActionType.DeviceBackButtonPress);
        }
        if ( Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.A)) {
            return ComboHandler.GetCombo (ActionType.LeftSwipe);
        }
        if ( Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.D)) {
            return ComboHandler.GetCombo (ActionType.RightSwipe);
        }
        if ( Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.W)) {
            return ComboHandler.GetCombo (ActionType.UpSwipe);
        }
        if ( Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.S)) {
            return ComboHandler.GetCombo (ActionType.DownSwipe);
        }
        if ( Input.GetKeyDown(KeyCode.Space) ) {
            return ComboHandler.GetCombo (ActionType.DoubleTap);
        }
        return ActionType.None;
    }

    #endregion
}
