/*
 * Shows the exit-game panel on entry and hides it on exit.
 */
using UnityEngine;

public class QuitGameState : State {
    public QuitGameState()
    {

    }

    public override void TransitionIn()
    {
        UIUtil.SetPanelActive("ExitGamePanel", true);
    }

    public override void TransitionOut()
    {
        UIUtil.SetPanelActive("ExitGamePanel", false);
    }
}
