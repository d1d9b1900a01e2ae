/*
 * Clicking this object switches the game state manager to a fresh info state.
 */
using UnityEngine;

public class InfoFromOptionsButton : MonoBehaviour {
    void OnClick()
    {
        GameStateManager.Instance.SwitchState(new InfoState());
    }
}
