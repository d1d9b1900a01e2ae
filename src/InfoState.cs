/*
 * Info screen: it swaps the menu and options panels for the info panel and disables hero
 * selection. Exit restores the menu panel and hero selection.
 */
using UnityEngine;

public class InfoState : State
{
	public InfoState()
	{
	}

    public override void TransitionIn()
    {
        HeroSelection.Instance.enabled = false;
        UIUtil.SetPanelActive("OptionsPanel",false);
        UIUtil.SetPanelActive("InfoPanel", true);

        UIUtil.SetPanelActive("MenuPanel", false);		
        AudioManager.instance.PlayOpenScreen();
    }

    public override void TransitionOut()
    {
        HeroSelection.Instance.enabled = true;
        UIUtil.SetPanelActive("InfoPanel", false);

        UIUtil.SetPanelActive("MenuPanel", true);
    }
}
