/*
 * Options screen. Entry plays the open sound and shows the panel; exit hides it.
 */
using UnityEngine;

public class SettingsState : State {
    public SettingsState()
    {

    }

    public override void TransitionIn()
    {
        AudioManager.instance.PlayOpenScreen();
        UIUtil.SetPanelActive("OptionsPanel", true);
    }

    public override void TransitionOut()
    {
        UIUtil.SetPanelActive("OptionsPanel", false);
    }
}
