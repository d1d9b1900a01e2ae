using UnityEngine;
using System.Collections.Generic;

public class DailyFreeRewardController
{
    private const int NR_CHESTS = 3;
    private const string CHEST_NAME = "Silver Chest";
    private const string LAST_DAY_STAT = "LastDayRewarded";

    private int currentAbsoluteDay;

    public DailyFreeRewardController()
    {

    }

    public List<Reward> CachedRewards { get; private set; }

    /// <summary>
    /// Shows the daily gift.
    /// </summary>
    public void ShowDailyGift()
    {
        GetChestsReady(NR_CHESTS);
        // Uses the currentAbsoluteDay set by IsGiftAvailable, so call that first or the stored day
        // is 0 or stale.
        MarkRewardGiven(currentAbsoluteDay);

        GameStateManager.Instance.SwitchState(new DailyRewardState());
    }

    /// <summary>
    /// Check if gift is available.
    /// </summary>
    /// <returns><c>true</c>, if gift is available, <c>false</c> otherwise.</returns>
    public bool IsGiftAvailable()
    {
        int lastRewardedDay;

        lastRewardedDay = StatsManager.GetStat(LAST_DAY_STAT);
        
        // Never available on first entry or while GiftedPotions is 0.
        if (PlayerPrefs.GetInt("IS_FIRST_ENTER") == 1 || StatsManager.GetStat("GiftedPotions") == 0)
        {
            return false;
        }

        // Server time is required. Without it there is no local-clock fallback, so no gift is
        // offered.
        if (TimeManager.Instance.SuccessfullyUpdatedTime)
        {
            currentAbsoluteDay = TimeManager.GetAbsoluteDay(TimeManager.Instance.ServerTime);
        }
        else
        {
            return false;
        }
        
        // Example: last day 100 and server day 101 means the gift is available. An earlier server
        // day gives a negative gap, and no gift.
        if (currentAbsoluteDay - lastRewardedDay >= 1)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Forces the show.
    /// </summary>
    public void ForceShow()
    {
        // Does not record the day, so the daily gift stays available.
        GetChestsReady(NR_CHESTS);
        GameStateManager.Instance.SwitchState(new DailyRewardState());
    }

    /// <summary>
    /// Marks a reward as being given
    /// </summary>
    /// <param name="absoluteDay">Absolute day.</param>
    private void MarkRewardGiven(int absoluteDay)
    {
        StatsManager.SetStat(LAST_DAY_STAT, absoluteDay, false);
    }

    /// <summary>
    /// Gets the chests ready for opening.
    /// </summary>
    /// <param name="nrChests">Nr chests.</param>
    private void GetChestsReady(int nrChests)
    {
        CachedRewards = new List<Reward>();
        
        for(int i = 0; i< nrChests; i++)
        {
            Chest chestToModify;

            // Each chest draws independently from the same chest, so duplicate rewards are
            // possible.
            chestToModify = LotteryManager.Instance.GetChest(CHEST_NAME);

            CachedRewards.Add(chestToModify.GetRandomItem().RewardItem);
        }

        // DailyChestInfo reads this list by chestIndex.
        RewardManager.Instance.DailyRewards = CachedRewards;
    }
}
