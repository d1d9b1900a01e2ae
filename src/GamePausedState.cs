/*
 * Pause screen: shows the pause panel, pauses all sounds and drops Time.timeScale almost to zero.
 */
using UnityEngine;

public class GamePausedState : State {
    /// <summary>
    /// A tiny positive value rather than zero, so scaled time still advances very slowly instead of
    /// stopping.
    /// </summary>
    public static float pausedTimeScaleValue = 0.0001f;

    public GamePausedState()
    {
        // Disables the character as soon as the state is constructed, before TransitionIn.
        CharacterController.Instance.enabled = false;
    }

    public override void TransitionIn()
    {
        UIUtil.SetPanelActive( "PausePanel", true );
        AudioManager.instance.PlayOpenScreen();
        AudioManager.instance.PauseAllSounds();
        Time.timeScale = pausedTimeScaleValue;
    }

    public override void TransitionOut() {
        UIUtil.SetPanelActive( "PausePanel", false );
    }
}
