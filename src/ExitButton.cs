using UnityEngine;

/// <summary>
/// Leaves the panel's state and goes back to the state it was opened from.
/// </summary>
public class ExitButton : MonoBehaviour
{
    protected virtual void OnClick()
    {
        GameStateManager.Instance.SwitchState(GameStateManager.Instance.PreviousState);
    }
}
