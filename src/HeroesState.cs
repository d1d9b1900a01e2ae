/*
 * Character selection screen. It tracks how long the screen was open and reports that to
 * analytics, then turns the platform to the hero stored in CurrentHero.
 */
using UnityEngine;

public class HeroesState : State
{
    private float transitionInTime = 0f;
	private float transitionOutTime;
	
	public HeroesState()
	{
	}

	public override void TransitionIn()
	{
		UIUtil.SetPanelActive("CharacterSelPanel",true);
        AudioManager.instance.PlayOpenScreen();

        transitionInTime = Time.time;
    }

	public override void TransitionOut()
	{
		UIUtil.SetPanelActive("CharacterSelPanel",false);

        transitionOutTime = Time.time;

        // The duration in seconds is sent as the event's value.
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent( "ui:main:characters", transitionOutTime - transitionInTime );

        int heroId = StatsManager.GetStat("CurrentHero");
        HeroSelection.Instance.TurnTo(heroId);
        HeroSelection.Instance.UpdateEquipment();
    }
}
