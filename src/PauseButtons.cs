/*
 * Pause-menu button whose TypeOfButton picks the click action. Resume goes straight back to
 * running at normal speed from the mission info state, and otherwise goes through a delayed state.
 * Restart resets the character and re-enters preparation. Home asks to confirm skipping an
 * unfinished tutorial, or leaves for the main menu once the tutorial is done. OnEnable sets the
 * idle tint and the home label, and OnPress tints the optional sprite while it is held.
 */
using GameAnalyticsSDK;
using UnityEngine;

public class PauseButtons : MonoBehaviour {
    public const string homeKey = "HOME_KEY";
    public const string skipTutorialKey = "SKIP_TUTORIAL";

    [Beebyte.Obfuscator.Skip]
    public enum PauseButton 
    {
        Resume,
        Home,
        Restart,
        Shop
    }

    public UISprite buttonSprite;
    public Color inactiveColor;
    public Color activeColor;

    public UILocalize localize;
    public PauseButton TypeOfButton;

    void OnEnable()
    {
        if (buttonSprite != null) {
            buttonSprite.color = inactiveColor;
        }

        if(localize != null) {
            // HOME_KEY is used once TutorialDone is positive and SKIP_TUTORIAL otherwise; toggling
            // the object off and on makes the UILocalize re-apply the changed key.
            localize.key = StatsManager.GetStat( "TutorialDone" ) > 0 ? homeKey : skipTutorialKey;
            localize.gameObject.SetActive( false );
            localize.gameObject.SetActive( true );
        }
    }

    void OnClick()
    {
        switch (TypeOfButton) {
            case PauseButton.Resume:
                if (GameStateManager.Instance.State is MissionInfoState) {
                    GameStateManager.Instance.SwitchState( new GameRunningState() );
                    Time.timeScale = 1;
                } else {
                    GameStateManager.Instance.SwitchState( new GameDelayedState() );
                }
                
                break;
            case PauseButton.Restart:
                CharacterController.Instance.ResetCharacter();
                GameStateManager.Instance.SwitchState( new PreparationState(false, false) );
                GameAnalytics.NewDesignEvent("ui:death:play");
                break;
            case PauseButton.Home:
                if (StatsManager.GetStat("TutorialDone") == 0) {
                    // SkipTutorial is passed as the success callback and the cancel callback is
                    // null, so answering no leaves the state unchanged.
                    UIUtil.ShowMessageBox(Localization.Get("S_Skip") + "?", Localization.Get("U_SURE_SKIP"), MessageBox.MessageBoxButton.YesNo, SkipTutorial, null );
                } else {
                    GoToMain();
                }
                
                break;
            case PauseButton.Shop:
                GameStateManager.Instance.SwitchState( new ShopState() );
                break;
        }
    }

    void SkipTutorial()
    {
        InitialExperienceManager.Instance.SkipTutorial();
        GoToMain();
    }

    void GoToMain()
    {
        CharacterController.Instance.ResetCharacter();
        CameraMovement.instance.ResetCamera(false);

        // GameEndedState is entered first unless it is already current, so the switch to
        // MainMenuState always comes from the ended state.
        if (!(GameStateManager.Instance.State is GameEndedState)) {
            GameStateManager.Instance.SwitchState( new GameEndedState() );
        }
        GameStateManager.Instance.SwitchState( new MainMenuState() );
        GameAnalytics.NewDesignEvent("ui:death:home");
        GameAnalytics.NewDesignEvent("runsession:exit");
    }

    void OnPress(bool isDown)
    {
        if (buttonSprite != null) {
            if (isDown) {
                buttonSprite.color = activeColor;
            } else {
                buttonSprite.color = inactiveColor;
            }
        }
    }
}
