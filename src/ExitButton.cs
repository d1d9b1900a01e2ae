using UnityEngine;

/// <summary>
/// Leaves the panel's state and goes back to the state it was opened from; leaving Info brings
/// back the main menu, as InfoState says, not the options it was opened from.
/// </summary>
public class ExitButton : MonoBehaviour
{
    protected virtual void OnClick()
    {
        GameStateManager gsm = GameStateManager.Instance;
        gsm.SwitchState(gsm.State is InfoState ? new MainMenuState() : gsm.PreviousState);
    }
}
