/*
 * Clicking switches the game state manager to a fresh paused state.
 */
using UnityEngine;

public class PauseButton : MonoBehaviour {
    void OnClick()
    {
        GameStateManager.Instance.SwitchState(new GamePausedState());
    }
}
