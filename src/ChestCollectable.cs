using UnityEngine;

/// <summary>
/// Chest Collectable
/// </summary>
public class ChestCollectable : CollectableInfo
{
	/// <summary>
	/// Performs the actions when the player character picks up the chest.
	/// </summary>
	public override void DoPickup()
	{
		AudioManager.instance.PlayCollectEffect(collectSound);
        // Every chest counts towards Chests; the type-specific stats depend on affectedStat.
        StatsManager.IncStat("Chests", 1);
		switch(affectedStat)
		{
		case "SilverChests":
            StatsManager.IncStat("SilverChestsCollected", 1, false);
            StatsManager.IncStat("AC_SilverChestsCollected", 1, false);
			break;
		case "GoldChests":
            StatsManager.IncStat("GoldChestsCollected", 1, false);
			break;
		}
        
		base.DoPickup();
	}
}
