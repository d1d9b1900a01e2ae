/*
 * Grants the reward with rewardId and shows its value and icon in a floating label.
 */
using UnityEngine;
public class RewardPerk : WeaponPerk
{
	public string rewardId = string.Empty;
	
	public override void ApplyPerk ()
	{
		Reward reward = RewardManager.Instance.GetRewardById (rewardId);
		reward.Give (true);
		ShowRewardLabel.Instance.ShowFloatingReward (reward.value.ToString (), reward.iconId);
	}
}
