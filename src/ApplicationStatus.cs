/*
 * Pauses the game on any focus change while a run is playing or delayed; focus gained and focus
 * lost are treated alike, and other states ignore the event.
 */
using UnityEngine;

public class ApplicationStatus : MonoBehaviour
{
	private void OnApplicationFocus(bool pauseStatus)
	{
		if (GameStateManager.Instance.State is GameRunningState)
		{
			UIScreenshot.instance.ActivateScreenshot();
			GameStateManager.Instance.SwitchState(new GamePausedState());
		}
		else if (GameStateManager.Instance.State is GameDelayedState)
		{
			DelayTimer.instance.StopDelay();
			GameStateManager.Instance.SwitchState(new GamePausedState());
		}
	}
}
