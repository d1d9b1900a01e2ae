/*
 * Shop screen. Entry and exit times are recorded so the time spent in the shop, in seconds, is
 * sent as the analytics event's value.
 */
using UnityEngine;

public class ShopState : State
{
    private float transitionInTime = 0f;
	private float transitionOutTime;
	
	public ShopState()
	{
	}

	public override void TransitionIn()
	{
        AudioManager.instance.PlayOpenScreen();
		UIUtil.SetPanelActive("ShopPanel",true);

        transitionInTime = Time.time;
	}

	public override void TransitionOut()
	{
		UIUtil.SetPanelActive("ShopPanel",false);

        transitionOutTime = Time.time;
		
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent( "ui:main:shop", transitionOutTime - transitionInTime );
    }
}
