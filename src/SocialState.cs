/*
 * Social screen. Opening plays the screen sound; the time between entry and exit, in seconds, is
 * sent to analytics as the event value.
 */
using UnityEngine;

public class SocialState : State
{
    private float transitionInTime = 0f;
	private float transitionOutTime;
	
	public SocialState()
	{
	}
    
    public override void TransitionIn()
    {
        UIUtil.SetPanelActive("SocialPanel", true);
        AudioManager.instance.PlayOpenScreen();

        transitionInTime = Time.time;
    }

    public override void TransitionOut()
    {
        UIUtil.SetPanelActive("SocialPanel", false);

        transitionOutTime = Time.time;

        GameAnalyticsSDK.GameAnalytics.NewDesignEvent( "ui:main:social", transitionOutTime - transitionInTime );
    }
}
