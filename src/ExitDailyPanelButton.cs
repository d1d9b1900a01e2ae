/*
 * Leaves the daily panel for its stored next state, or for ChestRewardState when there is none.
 */
using UnityEngine;

public class ExitDailyPanelButton : MonoBehaviour
{
	private void OnClick()
	{
		// The current state must be a DailyProgressionState, or the cast throws.
		State state = ((DailyProgressionState)GameStateManager.Instance.State).NextState ?? new ChestRewardState();
		GameStateManager.Instance.SwitchState(state);
	}
}
