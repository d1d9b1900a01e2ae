/*
 * Main menu hub. With the tutorial unfinished, entry zeroes potions and resets tutorial
 * progression. Otherwise it first redirects to EndGameMissionState or DailyMissionRewardState when
 * there are missions or daily results to show, and returns before the menu setup runs. The setup
 * resets session data, saves stats, re-enables input and the hero platform, shows the menu and
 * handles daily reset and corrupted saves.
 */
using UnityEngine;

public class MainMenuState : State {
    private const string CINEMATIC_MENU2PLAY = "menuToPlay";
    
	public MainMenuState()
	{
        // Runs at construction, before TransitionIn.
        CharacterController.Instance.enabled = false;
	}

	public override void TransitionIn()
	{
		if( StatsManager.GetStat("TutorialDone") == 0 )
		{
			StatsManager.SetStat( "Potions", 0 );
			ForwardMovement.Instance.ResetTutorialProgression();
		}
		else
		{
			if ( ChallengeManager.Instance.HasCompletedMissions() )
			{
				GameStateManager.Instance.SwitchState( new EndGameMissionState() );
				// Returning here skips the session reset, save and menu panel below.
				return;
			}
			else
			{
				if( ChallengeManager.Instance.dailyCompleteNotShown )
				{
					GameStateManager.Instance.SwitchState( new DailyMissionRewardState() );
					return;
				}
			}
		}

		StatsManager.ResetSessionStats();
		ChallengeManager.Instance.ResetSessionMissions();
		StatsManager.SaveStats();
        StatsManager.ResolveCloudChanges();
        ShowRewardLabel.Instance.ResetLabels();
        UIUtil.DisableCurrentPanel();

        HUDController.UnpauseAbilities();
        LotteryManager.Instance.EmptyChestRepo();

		VignetteHandler.instance.HideVignette();
		CharacterController.Instance.ResetStrafeCamera();
		InputManager.Instance.SetEnabled(true);
        // Initializes the platform only when hero selection was disabled, so it is not done twice.
        if( !HeroSelection.Instance.enabled )
        {
            HeroSelection.Instance.enabled = true;
            HeroSelection.Instance.InitializePlatform( true );
        }
        CinematicManager.Instance.ResetCinematic(CINEMATIC_MENU2PLAY);
		UIUtil.SetPanelActive("MenuPanel", true);
		RateAppManager.Instance.ShowRatePanel();
        MainMenuTweening.instance.UpdatePlayStatus();

		HeroSelection.Instance.ForceCharsToIdle();
        if( ChallengeManager.Instance.ShouldResetDaily )
        {
            ChallengeManager.Instance.ResetDailyProgress();
        }

		if ( StatsManager.SaveCorrupted ) 
		{
			// Both callbacks are ResetEverything, so closing the box either way wipes the save.
			UIUtil.ShowMessageBox( Localization.Get( "OUPS_KEY" ), Localization.Get( "SAVE_CORRUPTED" ),
			MessageBox.MessageBoxButton.okButton, StatsManager.ResetEverything, StatsManager.ResetEverything );
		}				

		LikeUsOnFacebookManager.Instance.CheckForLikes();
        
        FXManager.Instance.ShowCharacterParticles(FXManager.CharacterParticlesType.Default);
    }

	public override void TransitionOut()
	{
        HeroSelection.Instance.enabled = false;
        UIUtil.SetPanelActive("MenuPanel",false);
    }
}
