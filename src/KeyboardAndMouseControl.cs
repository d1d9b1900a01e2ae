/*
 * Merges simulated mouse swipes with keyboard keys, preferring the mouse result. Both controls are
 * polled on every call, so a key pressed in a frame where a swipe is returned is dropped.
 */
using UnityEngine;

public class KeyboardAndMouseControl : Control {
    private SwipeSimulatedControl swipeSim;
    private KeyboardControl keyboard;

    public KeyboardAndMouseControl () {
        swipeSim = new SwipeSimulatedControl ();
        keyboard = new KeyboardControl ();
    }

    #region implemented abstract members of Control

    public override ActionType GetAction () {
        ActionType res = swipeSim.GetAction ();
        ActionType key = keyboard.GetAction ();

        if (res == ActionType.None) {
            return key;
        }

        return res;

    }

    #endregion
}
