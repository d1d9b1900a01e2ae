/*
 * Shows the delay panel and starts DelayTimer on entry. On exit it hides the panel and restarts
 * the tracks.
 */
using UnityEngine;

public class GameDelayedState : State {
    public GameDelayedState()
    {

    }

    public override void TransitionIn()
    {
        UIUtil.SetPanelActive("DelayPanel", true);
		DelayTimer.instance.StartDelay();
    }

    public override void TransitionOut()
    {
        UIUtil.SetPanelActive("DelayPanel", false);
		AudioManager.instance.StartTracks(false, 0f);
    }
	
}
