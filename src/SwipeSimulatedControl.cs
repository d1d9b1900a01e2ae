/*
 * Detects the same gestures by polling Input mouse state instead of GUI events, so it works
 * outside OnGUI. Input.mousePosition has y growing upward, which yModifier -1 flips. The swipe
 * threshold is a fixed 25 pixels.
 */
using UnityEngine;

public class SwipeSimulatedControl : SwipeControl {
    public SwipeSimulatedControl () {
        yModifier = -1;
        swipeThreshold = 25;
    }

    #region implemented abstract members of Control

    public override ActionType GetAction () {
        currentTime = Time.realtimeSinceStartup;
        if (!consumedAction) {
            if (Input.GetMouseButtonUp(0)) {
                return HandleTap ();
            } else if ( Input.GetMouseButton(0)) {
                Vector2 swipeDelta = new Vector2 (Input.mousePosition.x, Input.mousePosition.y) - startPosition;
                if (swipeDelta.magnitude > swipeThreshold) {
                    return HandleSwipe (swipeDelta);
                }
            }
        } else if (Input.GetMouseButtonDown (0)) {
            startTime = currentTime;
            startPosition = Input.mousePosition;
            consumedAction = false;
        }

        return Control.ActionType.None;
    }

    #endregion
}
