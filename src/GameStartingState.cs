/*
 * Startup sequence. Entry resets heroes, props, chunks and movement, re-enables the hero platform
 * and plays the "introToMenu" cinematic. When the cinematic finishes, and only if this state is
 * still current, it moves to MainMenuState and then shows at most one optional popup chain: device
 * warning, cracked-app message, then daily gift or promotion.
 */
using UnityEngine;

public class GameStartingState : State {
    private const string CINEMATIC_INTRO2MENU = "introToMenu";
    
    public GameStartingState() {
    }

    public override void TransitionIn()
    {
        HeroManager.Instance.ReparentAllToRoot();
        InstanceManager.Instance.DestroyInstantiatedProps();
        ChunkManager.Instance.Reset();
        HeroSelection.Instance.enabled = true;
        HeroSelection.Instance.InitializePlatform( true );
        ForwardMovement.Instance.Reset();

        // Registered before PlayCinematic so the finish callback is not missed.
        CinematicManager.Instance.RegisterOnFinish(CINEMATIC_INTRO2MENU, Cinematic_FinishedPlaying);
        CinematicManager.Instance.PlayCinematic( CINEMATIC_INTRO2MENU );

        // Written on every entry, so the key holds 0 from the first start on.
        PlayerPrefs.SetInt("IS_FIRST_ENTER", 0);
        AudioManager.instance.FadeInMainTheme(1f);
    }

    private void Cinematic_FinishedPlaying()
    {
		// Set on every finish, even when the state check below returns early.
		Screen.sleepTimeout = SleepTimeout.NeverSleep; 
        CinematicManager.Instance.UnregisterOnFinish(CINEMATIC_INTRO2MENU, Cinematic_FinishedPlaying);
        
        // Guards against a late callback: if the game already left this state, the menu switch is
        // skipped.
        if (!(GameStateManager.Instance.State is GameStartingState))
        {
            return;
        }

        GoToMainMenuState();
    }
    
    private void GoToMainMenuState()
    {
        // Read before switching, because MainMenuState's TransitionIn acts on completed missions
        // and may change state itself.
        bool completedMissions = ChallengeManager.Instance.HasCompletedMissions();
		GameStateManager.Instance.SwitchState(new MainMenuState());

        // Clearing the flag and setting the stat shows the warning once.
        if( AdjustQualitySettings.Instance != null && AdjustQualitySettings.Instance.UnsupportedDevice == true && StatsManager.GetStat("ShowedPerformanceWarning") == 0 )
        {
            UIUtil.ShowMessageBox( Localization.Get( "OUPS_KEY" ), Localization.Get( "OLD_DEVICE_MESSAGE" ),
            MessageBox.MessageBoxButton.okButton,
            null, null );

            AdjustQualitySettings.Instance.UnsupportedDevice = false;
            StatsManager.SetStat("ShowedPerformanceWarning", 1);
        }

        if (AppProtection.appIsCracked) 
        {
            UIUtil.ShowMessageBox( Localization.Get( "OUPS_KEY" ), Localization.Get( "CRACKED_MESSAGE" ),
            MessageBox.MessageBoxButton.okButton,
            null, null );
        }

        DailyFreeRewardController rewardController = new DailyFreeRewardController();
        // A daily gift takes precedence; the promotion branch runs only when no gift is available.
        if (rewardController.IsGiftAvailable())
        {
            rewardController.ShowDailyGift();
        }
		else if (!completedMissions && PromotionManager.Instance.PromotionToDisplay!=null && StatsManager.GetStat("TutorialDone")!=0)
        {
			// The promotion needs either the PlayerPrefs flag or the GiftedPotions stat equal to
			// 1, on top of the conditions checked above.
			if (PlayerPrefs.GetInt("WasGivenGiftPopup")==1 || StatsManager.GetStat("GiftedPotions")==1)			
			{
				PromotionPopupController promotionController = new PromotionPopupController();
				promotionController.Show();
			}
        }
    }

    public override void TransitionOut()
    {
    }
}
