using UnityEngine;

/// <summary>
/// Coin Collectable.
/// </summary>
public class CoinCollectable : CollectableInfo
{
    public GameObject meshModel;
    public int value = 1;

    /// <summary>
	/// Performs the actions when the player character picks up the coin.
	/// </summary>
	public override void DoPickup()
    {
		AudioManager.instance.PlayCollectEffect(collectSound);
		base.DoPickup();
        FXManager.Instance.CoinFlashFX();
	}

    public override void IncrementStats(int value = 1)
    {
        // With value 1, SoulStoneMultiplier 2 and SoulgemMultiplier stat 1: 1*2 = 2, then 2 + 1*2
        // = 4 gems added to each stat.
        int multipliedSoulgems = value * Multiplier.SoulStoneMultiplier;
        multipliedSoulgems += StatsManager.GetStat("SoulgemMultiplier") * multipliedSoulgems;
        StatsManager.IncStat(GetStatId(), multipliedSoulgems);
        StatsManager.IncStat("SoulgemsCollected", multipliedSoulgems);
        StatsManager.IncStat("GatheredSoulgems", multipliedSoulgems); // Event Soul Gauntlet
        // The achievement stat is only raised when it already exists.
        if (StatsManager.HasStat("AC_" + GetStatId()))
        {
            StatsManager.IncStat("AC_" + GetStatId(), multipliedSoulgems);
        }
    }
}
