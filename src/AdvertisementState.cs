/*
 * Game state that shows an interstitial after death and then moves to GameEndedState, at once if
 * no interstitial is shown.
 */
using UnityEngine;

public class AdvertisementState : State
{
	public override void TransitionIn()
	{
		if (!AdvertisementManager.Instance.ShowStaticInterstitialAfterDeath(SwitchToNextState))
		{
			SwitchToNextState();
		}
	}

	private void SwitchToNextState()
	{
		// The ad callback may come after another state has taken over; only switch if this state
		// is still current.
		if (GameStateManager.Instance.State is AdvertisementState)
		{
			GameStateManager.Instance.SwitchState(new GameEndedState());
		}
	}

	public override void TransitionOut()
	{
	}
}
