using System;
using UnityEngine;
using ChartboostSDK;

/// <summary>
/// Ads: after a run, unless the ad removal was bought, the downloaded cross-promotion every n-th run
/// (n from its text; not on a server day the player clicked it), else the interstitial once every
/// ads_ChartboostFrequency runs; and the scene's video provider for revives and the menu's free reward.
/// </summary>
public class AdvertisementManager : MonoBehaviour
{
    private static AdvertisementManager instance;
    public MainMenuAds mainMenuAds;
    private IVideoAds videoAdsProvider;
    private Action onInterstitialClosed;
    private int runsSinceInterstitial;
    private int runsSinceCrossPromotion;

    public static AdvertisementManager Instance { get { return instance; } }

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        Chartboost.cacheInterstitial(CBLocation.Default);
    }

    void OnEnable()
    {
        Chartboost.didCloseInterstitial += InterstitialClosed;
        Chartboost.didClickInterstitial += InterstitialClosed;
        Chartboost.didFailToLoadInterstitial += InterstitialFailed;
    }

    void OnDisable()
    {
        Chartboost.didCloseInterstitial -= InterstitialClosed;
        Chartboost.didClickInterstitial -= InterstitialClosed;
        Chartboost.didFailToLoadInterstitial -= InterstitialFailed;
    }

    /// <summary>
    /// The first video provider in the scene, or null when there is none.
    /// </summary>
    public IVideoAds GetVideoAdsProvider()
    {
        if (videoAdsProvider == null)
        {
            IVideoAds[] providers = FindObjectsOfType<IVideoAds>();
            if (providers.Length > 0)
                videoAdsProvider = providers[0];
        }
        return videoAdsProvider;
    }

    /// <summary>
    /// Returns false when no ad is shown, so the caller goes on at once; otherwise onAdClosed runs
    /// when the ad or the cross-promotion is closed, clicked or fails. A run whose ad had no fill
    /// leaves the count as it is, so the next run tries again.
    /// </summary>
    public bool ShowStaticInterstitialAfterDeath(Action onAdClosed)
    {
        if (StatsManager.GetStat(StatsManager.AD_REMOVAL) > 0)
            return false;

        runsSinceInterstitial++;
        runsSinceCrossPromotion++;
        CrossPromotionController promotion = CrossPromotionController.Instance;
        if (promotion.HasCrosspromotion && promotion.GetFrequency() > 0
            && runsSinceCrossPromotion >= promotion.GetFrequency()
            && PlayerPrefs.GetInt(StatsManager.LAST_TIME_CLICKED_PROMO, -1) != TimeManager.GetAbsoluteDay(TimeManager.Instance.ServerTime))
        {
            runsSinceCrossPromotion = 0;
            promotion.ShowPanel(onAdClosed);
            return true;
        }

        int frequency = StatsManager.GetStat(StatsManager.ADS_CHARTBOOST_FREQUENCY);
        if (frequency <= 0 || runsSinceInterstitial < frequency)
            return false;

        if (!Chartboost.hasInterstitial(CBLocation.Default))
        {
            Chartboost.cacheInterstitial(CBLocation.Default);
            return false;
        }

        runsSinceInterstitial = 0;
        onInterstitialClosed = onAdClosed;
        Chartboost.showInterstitial(CBLocation.Default);
        return true;
    }

    private void InterstitialClosed(CBLocation location)
    {
        Chartboost.cacheInterstitial(location);
        CallInterstitialClosed();
    }

    private void InterstitialFailed(CBLocation location, CBImpressionError error)
    {
        CallInterstitialClosed();
    }

    private void CallInterstitialClosed()
    {
        Action callback = onInterstitialClosed;
        onInterstitialClosed = null;
        if (callback != null)
            callback();
    }

    /// <summary>
    /// Sounds are paused for the video; the callback hears false at once when no video is ready.
    /// </summary>
    public void ShowVideoForRevive(Action<bool> onVideoEnded)
    {
        IVideoAds provider = GetVideoAdsProvider();
        AudioManager.instance.PauseAllSounds();
        if (provider != null && provider.IsAdReady())
            provider.ShowFullScreenAd(onVideoEnded);
        else
            onVideoEnded(false);
    }

    public void ResumeSoundsAfterVideo()
    {
        AudioManager.instance.ResumeAllSounds();
    }
}
