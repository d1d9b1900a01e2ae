/*
 * Shows the rate-app panel on entry and hides it on exit.
 */
using UnityEngine;

public class RateAppState : State {
    public RateAppState()
    {

    }

    public override void TransitionIn()
    {
        UIUtil.SetPanelActive("RateAppPanel", true);
    }

    public override void TransitionOut()
    {
        UIUtil.SetPanelActive("RateAppPanel", false);
    }
}
