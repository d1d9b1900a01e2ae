/// <summary>
/// Shows the chest reward panel when LotteryManager has chests; otherwise goes straight on to
/// AdvertisementState. Leaving hides the panel.
/// </summary>
public class ChestRewardState : State
{
	public override void TransitionIn()
	{
		if (LotteryManager.Instance.HasChests())
		{
			UIUtil.SetPanelActive("ChestRewardPanel", true);
		}
		else
		{
			GameStateManager.Instance.SwitchState(new AdvertisementState());
		}
	}

	public override void TransitionOut()
	{
		UIUtil.SetPanelActive("ChestRewardPanel", false);
	}
}
