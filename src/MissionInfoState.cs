/*
 * In-run mission info overlay. It pauses sounds and slows time while showing the panel, and on
 * exit resumes sounds and hides the panel.
 */
using UnityEngine;

public class MissionInfoState : State {
    /// <summary>
    /// One tenth of GamePausedState's value, so scaled time moves even more slowly here.
    /// </summary>
    public static float pausedTimeScaleValue = 0.00001f;

    public MissionInfoState()
    {
        CharacterController.Instance.enabled = false;
    }

    public override void TransitionIn()
    {
        UIUtil.SetPanelActive( "MissionInfoPanel", true );
        AudioManager.instance.PlayOpenScreen();
        AudioManager.instance.PauseAllSounds();
        Time.timeScale = pausedTimeScaleValue;
    }

    public override void TransitionOut()
    {
        AudioManager.instance.ResumeAllSounds();
        UIUtil.SetPanelActive( "MissionInfoPanel", false );
    }
}
