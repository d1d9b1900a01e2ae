using UnityEngine;

/// <summary>
/// The free-coin video ad button (the menu's ad chest and the shop's free-gems tab): a tap plays a
/// rewarded video within the ad cooldown, and a video watched to the end pays R_AD_VUNGLE.
/// </summary>
public class FreeCoinWatchAd : MonoBehaviour
{
    void OnClick()
    {
        VideoAdsCooldown.Instance.ShowFullScreenAd(AdvertisementManager.Instance.GetVideoAdsProvider(), VideoWatched);
    }

    void VideoWatched(bool watched)
    {
        AdvertisementManager.Instance.ResumeSoundsAfterVideo();
        if (!watched)
            return;
        Reward reward = RewardManager.Instance.GetRewardById("R_AD_VUNGLE");
        reward.Give(true);
        UIUtil.Instance.uiManager.RefreshTotalAmount();
        GameAnalyticsSDK.Events.GA_Resource.NewEvent(GameAnalyticsSDK.GAResourceFlowType.Source, reward.affectedStat, reward.value, "reward", reward.id);
    }
}
