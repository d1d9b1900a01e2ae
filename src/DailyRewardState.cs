/// <summary>
/// Shows the daily reward panel while this state is active and hides it on leaving.
/// </summary>
public class DailyRewardState : State
{
	public override void TransitionIn()
	{
		UIUtil.SetPanelActive("DailyRewardPanel", true);
	}

	public override void TransitionOut()
	{
		UIUtil.SetPanelActive("DailyRewardPanel", false);
	}
}
