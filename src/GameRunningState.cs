using UnityEngine;

/// <summary>
/// Active gameplay. Entry enables input, the HUD, the character, collisions, prop spawning and
/// speed increase. Exit records time spent running and either pauses or stops abilities, depending
/// on the state being entered next.
/// </summary>
public class GameRunningState : State {
    private float transitionInTime = 0f;

    public GameRunningState() {

    }

    public override void TransitionIn()
    {
		// Compares against 1f, so any stat value below 1 counts as tutorial not done.
		if( StatsManager.GetStat("TutorialDone") < 1f )
		{
        	UIUtil.SetPanelActive("TutorialPanel", true);
		}
        
        // Session stats reset only when coming from the intro, so resuming from pause or a delay
        // keeps the running totals.
        if(GameStateManager.Instance.PreviousState is GameIntroState){
            StatsManager.ResetSessionStats();
        }

        AudioManager.instance.ResumeAllSounds();

        // Start of this running interval; each re-entry, such as after a pause, starts a new one.
        transitionInTime = Time.time;

        InputManager.InputControl.GetAction();
        InputManager.Instance.SetEnabled(true);
        DropdownMessageBox.instance.ResetPanel(DropdownMessageBox.ResetMode.HUDFriendly);
        UIUtil.SetPanelActive( "HUDPanel", true );
        HUDController.UnpauseAbilities();
        CharacterController.Instance.enabled = true;
        CollisionManager.instance.Reset();
        ChunkManager.Instance.StartPropDestruction();
        ChunkManager.Instance.StartPropCreation();
        DifficultyManager.Instance.StartSpeedIncrease();
    }

    public override void TransitionOut() {

        CameraMovement.instance.ResetCameraShake();
        if ( DailyCheckpointManager.Instance.IsCheckpointReachedThisSession() )
        {
            ChallengeManager.Instance.GiveRewardIfDailyDoneThisRun();
        }
        UIUtil.SetPanelActive("HUDPanel", false);
        ShowRewardLabel.Instance.ResetLabels();
        DropdownMessageBox.instance.ResetPanel(DropdownMessageBox.ResetMode.MenuFriendly);
		if( StatsManager.GetStat("TutorialDone") < 1f )
		{
        	UIUtil.SetPanelActive("TutorialPanel", false);
		}
		

        // Adds whole seconds only: the int cast truncates, so entering at 12.3 and leaving at 47.9
        // adds 35.
        StatsManager.IncStat("TimeSpentRunning", (int)(Time.time - transitionInTime), true);
		
        // NewState is the state being switched to. A pause keeps abilities suspended for resuming;
        // any other target stops them and hides the vignette.
        if(GameStateManager.Instance.NewState is GamePausedState)
        {
            HUDController.PauseAbilities();
        } else
        {
            VignetteHandler.instance.HideVignette();
            HUDController.StopAllAbilities();
        }
        DifficultyManager.Instance.StopSpeedIncrease();
    }
}
