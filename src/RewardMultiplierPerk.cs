/*
 * Sets the reward manager's multiplier to magnitude.
 */
using UnityEngine;
public class RewardMultiplierPerk : WeaponPerk
{
	public int magnitude;
	public override void ApplyPerk ()
	{
		RewardManager.Instance.RewardMultiplier = magnitude;
	}
}
