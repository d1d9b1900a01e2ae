/*
 * Recognizes taps, double taps and four-way swipes from GUI mouse events, and Escape as the back
 * button. A gesture starts on mouseDown, which records the position and clears consumedAction. The
 * next mouseUp yields a tap, or a drag past swipeThreshold yields a swipe. Either result marks the
 * gesture consumed, so later events are ignored until the next mouseDown.
 */
using UnityEngine;

public class SwipeControl : Control {
    protected float yModifier;
    protected float previouslyTappedTime;
    protected float swipeThreshold;
    protected float startTime;
    protected float currentTime;
    protected bool consumedAction = true;
    protected float deltaTimeThreshold = 0.4f;
    protected Vector2 startPosition = Vector2.zero;
    protected float timeThreshold = 0.3f;


    public SwipeControl () {
        yModifier = 1;
        swipeThreshold = 25;
        // The threshold scales with screen density: 320 dpi gives 40 pixels, and an unknown dpi
        // (0) gives 50.
        if (Screen.dpi != 0) {
            swipeThreshold = Screen.dpi / 8;
        }
        else {
            swipeThreshold = 50;
        }
    }

    protected ActionType HandleTap () {
        consumedAction = true;
        // Two taps within 0.4 seconds form a double tap, for example taps at 10.0 and 10.3.
        // Resetting the stored time to 0 keeps a third quick tap from counting as another double
        // tap.
        if(currentTime - previouslyTappedTime < deltaTimeThreshold) {
            previouslyTappedTime = 0;
            return ComboHandler.GetCombo (ActionType.DoubleTap);
        }
        previouslyTappedTime = currentTime;
        return ComboHandler.GetCombo (ActionType.Tap);
    }

    protected ActionType HandleSwipe (Vector2 swipeDelta) {
        consumedAction = true;
        // The larger axis wins, and a tie goes to the vertical branch. GUI y grows downward, so
        // with yModifier 1 a positive y is a down swipe.
        if (Mathf.Abs (swipeDelta.x) > Mathf.Abs (swipeDelta.y)) {
            if (swipeDelta.x > 0) {
                return ComboHandler.GetCombo (ActionType.RightSwipe);
            } else if (swipeDelta.x < 0) {
                return ComboHandler.GetCombo (ActionType.LeftSwipe);
            }
        } else {
            if (swipeDelta.y * yModifier > 0) {
                return ComboHandler.GetCombo (ActionType.DownSwipe);
            } else if (swipeDelta.y * yModifier < 0) {
                return ComboHandler.GetCombo (ActionType.UpSwipe);
            }
        }

        return ActionType.None;
    }

    #region implemented abstract members of Control

    public override ActionType GetAction () {
        Event e = Event.current;
        
        if ( Input.GetKeyDown(KeyCode.Escape)) {
            return ComboHandler.GetCombo (ActionType.DeviceBackButtonPress);
        }
        if (e != null) {
            currentTime = Time.realtimeSinceStartup;
            if (!consumedAction) {
                if (e.type == EventType.mouseUp) {
                    e.Use ();
                    return HandleTap ();
                } else if (e.type == EventType.mouseDrag) {
                    Vector2 swipeDelta = new Vector2 (e.mousePosition.x, e.mousePosition.y) - startPosition;
                    if (swipeDelta.magnitude > swipeThreshold) {
                        e.Use ();
                        return HandleSwipe (swipeDelta);
                    }
                }
            } else if (e.type == EventType.mouseDown) {
                e.Use ();
                startTime = currentTime;
                startPosition = e.mousePosition;
                consumedAction = false;
            }
        }

        return ActionType.None;
    }

    #endregion
}
