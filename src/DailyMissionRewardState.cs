/// <summary>
/// Shows the daily mission reward panel once for each pending completion, clearing
/// ChallengeManager's flag so it is not shown again; with none pending it passes on to
/// ChestRewardState. The unlock sound plays either way.
/// </summary>
public class DailyMissionRewardState : State
{
	public override void TransitionIn()
	{
		AudioManager.instance.PlayUnlockItem();
		if (ChallengeManager.Instance.dailyCompleteNotShown)
		{
			UIUtil.SetPanelActive("DailyMissionRewardPanel", true);
			ChallengeManager.Instance.dailyCompleteNotShown = false;
			AudioManager.instance.PlayChestShow();
		}
		else
		{
			GameStateManager.Instance.SwitchState(new ChestRewardState());
		}
	}

	public override void TransitionOut()
	{
		UIUtil.SetPanelActive("DailyMissionRewardPanel", false);
	}
}
