/*
 * Turns a touch on a main-menu button into a switch to the state picked by newScreen. DoAction is
 * attached to the touch handler's OnClicked while the component is enabled and detached on
 * disable, so re-enabling never attaches it twice.
 */
using UnityEngine;

[Beebyte.Obfuscator.Skip]
public class MainMenuButtonHandler : MonoBehaviour {
    [Beebyte.Obfuscator.Skip]
    public enum NewScreen
    {
        Heroes,
        Shop,
        Missions,
        Social,
        Settings,
    }
    public TouchEventHandler touchHndlr;
    public NewScreen newScreen;

    void OnEnable()
    {
        touchHndlr.OnClicked += DoAction;
    }

    void OnDisable() {
        touchHndlr.OnClicked -= DoAction;
    }

    void DoAction()
    {
        // Every case builds a new state object; a value outside the five named members matches no
        // case, and the click then does nothing.
        switch (newScreen) {
            case NewScreen.Heroes:
                GameStateManager.Instance.SwitchState( new HeroesState() );
                break;
            case NewScreen.Shop:
                GameStateManager.Instance.SwitchState( new ShopState());
                break;
            case NewScreen.Missions:
                GameStateManager.Instance.SwitchState( new MissionsState());
                break;
            case NewScreen.Social:
                GameStateManager.Instance.SwitchState( new SocialState() );
                break;
            case NewScreen.Settings:
                GameStateManager.Instance.SwitchState( new SettingsState() );
                break;
        }
    }
}
