using UnityEngine;

/// <summary>
/// Holds the intro video; when it ends or is skipped, the game goes on to its start.
/// </summary>
public class IntroHandler : MonoBehaviour
{
    public void VideoPlaybackEnded()
    {
        gameObject.SetActive(false);
        GameStateManager.Instance.SwitchState(new GameStartingState());
    }
}
