/*
 * Missions screen, opened with hero selection disabled. Time spent on the screen is recorded for
 * analytics.
 */
using UnityEngine;

public class MissionsState : State
{
	private float transitionInTime = 0f;
	private float transitionOutTime;
	
	public MissionsState()
	{
	}
    
    public override void TransitionIn()
    {
        UIUtil.SetPanelActive("MissionsPanel", true);
        AudioManager.instance.PlayOpenScreen();
        HeroSelection.Instance.enabled = false;

        transitionInTime = Time.time;
    }

    public override void TransitionOut()
    {
        UIUtil.SetPanelActive("MissionsPanel", false);
        transitionOutTime = Time.time;
		
		// The duration is appended to the event name rather than passed as a value, so 4.25
		// seconds produces the event "ui:main:missions:4.25".
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent( "ui:main:missions:" + (transitionOutTime - transitionInTime) );
	}
}
