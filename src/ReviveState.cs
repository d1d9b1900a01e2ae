/*
 * Revive prompt after death. Entry clears power-ups and the HUD, then shows the revive panel with
 * a heartbeat once the tutorial is done, or the flashback panel during the tutorial.
 */
using UnityEngine;

public class ReviveState : State
{
    private Coroutine pulseCoroutine;

	public ReviveState()
	{
	}

    public override void TransitionIn()
    {
        AudioManager.instance.PlayAmbientalMusic();

        CharacterController.Instance.ResetActivePowerUps();
        HUDController.Reset();

		if( StatsManager.GetStat("TutorialDone") != 0 )
		{
        	TouchSenseManager.Instance.StartHeartbeat();
			UIUtil.SetPanelActive("RevivePanel", true);
		}
		else
		{
			UIUtil.SetPanelActive("FlashbackPanel", true);
		}
    }

    public override void TransitionOut()
    {
        AudioManager.instance.StopAmbientalMusic();
        TouchSenseManager.Instance.StopHeartbeatLoop();
        // Only RevivePanel is hidden here; FlashbackPanel is left as it is.
        UIUtil.SetPanelActive("RevivePanel",false);
    }
}
