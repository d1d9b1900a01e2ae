using UnityEngine;

/// <summary>
/// Rune Collectable.
/// </summary>
public class RuneCollectable : CollectableInfo
{
	/// <summary>
	/// Performs the actions when the player character picks up the rune.
	/// </summary>
	public override void DoPickup()
	{
		AudioManager.instance.PlayCollectEffect(collectSound);
		base.DoPickup();
	}

    public override void IncrementStats(int value = 1)
    {
        base.IncrementStats(value);
        // Adds exactly one to RunesCollected per pickup, whatever value is passed.
        StatsManager.IncStat("RunesCollected", 1);
    }
}
