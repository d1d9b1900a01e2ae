/*
 * Holds the current game state and switches between State objects, calling TransitionOut on the
 * old one before TransitionIn on the new one, and keeps the last two states for code that needs to
 * know where it came from. Start begins with an empty NoGameState so the first switch has
 * something to leave, then sizes LeanTween and enters GameStartingState.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameStateManager : MonoBehaviour
{
    /***** singleton *****/
    private static GameStateManager instance;
    private State twoStatesAgo;
    private State previousState;
    private State state;
    /// <summary>
    /// Set before TransitionOut, so the outgoing state can read NewState to see where the game is
    /// headed.
    /// </summary>
    private State newState;
    private GameObject charactersHolder;
    public bool showInfoNotCheats = false;
    public MessageBox messageBox;

    public static GameStateManager Instance { get { return instance; } }

    // Use this for initialization
    private void Awake()
    {
        instance = this;
        Logger.Begin(Logger.LoggingLevel.None);
    }

    private void Start()
    {
        state = new GameStateManager.NoGameState();
        // LeanTween's pool is sized to 1600 tweens before any state starts tweening.
        LeanTween.init(1600);
        instance.SwitchState(new GameStartingState());
    }

    public void SwitchState(State theNewState)
    {
        newState = theNewState;

        // History shifts only after TransitionOut, so during it State is still the old state.
        state.TransitionOut();
        twoStatesAgo = previousState;
        previousState = state;
        state = theNewState;
        state.TransitionIn();
    }

    /// <summary>
    /// Waits t seconds, 1 by default; the switch leaves whatever state is current at that moment.
    /// </summary>
    public void SwitchStateDelayed(State newState, float t = 1)
    {
        StartCoroutine(DelayState(newState, t));
    }

    private IEnumerator DelayState(State newState, float t)
    {
        yield return new WaitForSeconds(t);
        SwitchState(newState);
        yield return null;
    }
    public State PreviousState { get { return previousState; } }
    public State TwoStatesAgo { get { return twoStatesAgo; } }
    public State State { get { return state; } }
    public State NewState { get { return newState; } }
    private void OnApplicationQuit()
    {
        Logger.Save("bla.log");
        Logger.End();
    }

    public void DisableTutorial()
    {
        StatsManager.SetStat("TutorialDone", 1, false);
    }

    public class NoGameState : State
    {
        public NoGameState()
        {
        }

        public override void TransitionIn()
        {
        }

        public override void TransitionOut()
        {
        }
    }
}
