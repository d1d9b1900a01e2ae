/*
 * Readies a run. Entry disables input, resets character, HUD, camera and difficulty, hooks up the
 * weapon perk, then either plays the hero's slot animation or starts running immediately. Session
 * missions are reset and a session start is logged on every entry.
 */
using UnityEngine;


public class PreparationState : State
{
    private const string CINEMATIC_MENU2PLAY = "menuToPlay";
    
    private bool playCinematic = false;
    private bool fromFlashBack = false;
    
	/// <summary>
	/// Defaults give the cinematic path without a flashback.
	/// </summary>
	public PreparationState( bool playCinematic=true, bool flashBack=false)
	{
        this.playCinematic = playCinematic;
        fromFlashBack = flashBack;
	}

    public override void TransitionIn()
    {
		InputManager.Instance.SetEnabled(false);

        // Looks up the hero object by the CurrentHero stat value.
        GameObject hero = HeroManager.Instance.GetItemByHash( StatsManager.GetStat( "CurrentHero" ) ).gameObject;
		InstanceManager.Instance.ResetRecentCollectibles();
		FXManager.Instance.SetHero(hero);
        CharacterController.Instance.Reset();
        CoinTrailSpawner.Instance.Reset();
        HUDController.Reset();

        Ixviren.Animation.RunCommand runCmd = new Ixviren.Animation.RunCommand(0.1f);
        AnimationManager.Instance.ExecuteCommand(runCmd);

        WeaponPerk wp = WeaponManager.Instance.GetItemByHash( CharacterController.Instance.info.weaponHash ).transform.GetComponent<WeaponPerk>();
        if( wp != null )
        {
            wp.SubscribeToStat();
            FXManager.Instance.info.SetTrailColor(wp.tint);
        } else
        {
            // Without a perk, the trail is white with zero alpha, which makes it invisible.
            FXManager.Instance.info.SetTrailColor(new Color(1f, 1f, 1f, 0f));
        }

        CharacterController.Instance.ResetStrafeCharacter();
        CollisionManager.instance.SubscribeToKillers();

        CameraMovement.instance.Reset();
        CharacterController.Instance.ResetStrafeCamera();
        DifficultyManager.Instance.ResetDifficulty();
		RateAppManager.Instance.HadGoodRun = false;

        // Coming from a flashback, the current slot is left parented.
        if ( !fromFlashBack )
            HeroSelection.Instance.UnparentCurrentSlot();

        if ( playCinematic )
        {
			AudioManager.instance.StopMainTheme(2.5f);

            HeroSelection.Instance.PlayCurrentSlotAnimation();

            // Switches to GameIntroState only when the character's stat is non-zero; otherwise the
            // game stays in this state after the animation call.
            if(StatsManager.GetStat(CharacterController.Instance.info.GetStatId()) != 0){
                GameStateManager.Instance.SwitchState(new GameIntroState());
            }
        }
        else
        { 
			AudioManager.instance.StopMainTheme( 0f );
            HeroManager.Instance.PrepareHeroForGame();
            AudioManager.instance.StartTracks(true, 0.2f);
            // Without the cinematic, the hero is prepared and the run starts at once; the
            // character's running state is set after the game state switch.
            GameStateManager.Instance.SwitchState( new GameRunningState() );
            CharacterController.Instance.SwitchState("CharacterRunningState");
        }
        // Runs on both branches, after any SwitchState call above has returned.
        ChallengeManager.Instance.ResetSessionMissions();

        GameAnalyticsSDK.GameAnalytics.NewDesignEvent( "runsession:start" );
        StatsManager.IncStat( "NumberOfSessions", 1 );

    }

    public override void TransitionOut()
    {
        CharacterController.Instance.info.gameObject.SetActive(true);
        UIUtil.SetPanelActive("PausePanel",false);
        InputManager.InputControl.GetAction();
	}
}
