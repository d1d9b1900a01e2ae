using UnityEngine;

/// <summary>
/// Soul pack Collectable.
/// </summary>
public class SoulPackCollectable : CollectableInfo
{
    public GameObject meshModel;
    [HideInInspector]
    public int amount = 1;
    
    /// <summary>
	/// Performs the actions when the player character picks up the soul pack.
	/// </summary>
	public override void DoPickup()
    {
		AudioManager.instance.PlayCollectEffect(collectSound);
		base.DoPickup();
        FXManager.Instance.CoinFlashFX();
	}

    public override void IncrementStats(int value = 1)
    {
        // Ignores value and adds the pack's amount instead.
        StatsManager.IncStat(GetStatId(), amount);
    }
}
