/*
 * Turns hero selection swipes off while touchHndlr's button is pressed and back on at release,
 * once the tutorial stat is nonzero.
 */
using UnityEngine;

public class SwipeUnsubscriber : MonoBehaviour {

    public TouchEventHandler touchHndlr;

    void OnEnable () {
        touchHndlr.OnPushed += new TouchEventHandler.PushAction(DoAction);
    }

    void OnDisable () {
        touchHndlr.OnPushed -= new TouchEventHandler.PushAction(DoAction);
    }

    private void DoAction (bool pressed) {
        if (pressed) {
            HeroSelection.Instance.DisableSwipes ();
        } else if (MultitouchHandler.pushedButtons.Count < 2 && StatsManager.GetStat ("TutorialDone") != 0) {
            HeroSelection.Instance.EnableSwipes ();
        }
    }

}
