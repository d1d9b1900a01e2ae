using System.Collections;
using UnityEngine;

/// <summary>
/// The countdown on the delay panel before a resumed run goes on. It counts real time, since the
/// pause leaves the time scale near zero, then restores it and switches to GameRunningState.
/// </summary>
public class DelayTimer : MonoBehaviour
{
    public static DelayTimer instance;
    public UILabel label;
    public int seconds = 3;

    void Awake()
    {
        instance = this;
    }

    public void StartDelay()
    {
        StopAllCoroutines();
        StartCoroutine(CountDown());
    }

    public void StopDelay()
    {
        StopAllCoroutines();
    }

    private IEnumerator CountDown()
    {
        for (int i = seconds; i > 0; i--)
        {
            label.text = i.ToString();
            AudioManager.instance.PlayDelayNumber();
            yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(1f));
        }

        DifficultyManager.Instance.ResetTimeScale();
        // A pause during the countdown has already left this state.
        if (GameStateManager.Instance.State is GameDelayedState)
            GameStateManager.Instance.SwitchState(new GameRunningState());
    }
}
