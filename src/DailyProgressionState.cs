/// <summary>
/// Shows the daily panel when a checkpoint was reached this session or a follow-up state was given;
/// otherwise skips to ChestRewardState. NextState is where the panel's exit button goes.
/// </summary>
public class DailyProgressionState : State
{
	public State NextState { get; private set; }

	public DailyProgressionState(State nextState = null)
	{
		NextState = nextState;
	}

	public override void TransitionIn()
	{
		if (DailyCheckpointManager.Instance.IsCheckpointReachedThisSession() || NextState != null)
		{
			UIUtil.SetPanelActive("DailyPanel", true);
		}
		else
		{
			GameStateManager.Instance.SwitchState(new ChestRewardState());
		}
	}

	public override void TransitionOut()
	{
		UIUtil.SetPanelActive("DailyPanel", false);
	}
}
