/*
 * Entry state that switches straight to GameStartingState and does nothing else.
 */
using UnityEngine;


public class GameVideoIntroState : State {
    public GameVideoIntroState()
    {

    }

    public override void TransitionIn()
    {
        GameStateManager.Instance.SwitchState(new GameStartingState());
    }

    public override void TransitionOut()
    {
    }
}
