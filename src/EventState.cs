/*
 * Shows the event panel on entry. On exit it hides the panel and restarts the music tracks.
 */
using UnityEngine;

public class EventState : State
{
    public EventState()
    {

    }

    public override void TransitionIn()
    {
        UIUtil.SetPanelActive("EventPanel", true);
        AudioManager.instance.PlayOpenScreen();
    }

    public override void TransitionOut()
    {
        UIUtil.SetPanelActive("EventPanel", false);
        AudioManager.instance.StartTracks( false, 0f );
    }
}
