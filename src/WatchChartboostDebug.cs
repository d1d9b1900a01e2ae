/*
 * Debug hooks for Chartboost at the default location. Button methods show or cache an
 * interstitial, show a rewarded video, or log whether either one is available. While the component
 * is enabled, handlers log caching, load failures, clicks, closes and completed rewarded videos.
 * Every path only logs or calls the SDK, and none grants a reward.
 */
using UnityEngine;
using ChartboostSDK;

public class WatchChartboostDebug : MonoBehaviour
{
	public void OnClick()
	{
		Debug.Log("showing chartboost ad");
		Chartboost.showInterstitial(CBLocation.Default);
	}

	public void Cache()
	{
		Debug.Log("chaching chartboost ad");
		Chartboost.cacheInterstitial(CBLocation.Default);
	}

	public void CheckAvailable()
	{
		Debug.Log(Chartboost.hasInterstitial(CBLocation.Default));
	}

	public void ShowVideo()
	{
		Debug.Log("showing video ad");
		Chartboost.showRewardedVideo(CBLocation.Default);
	}

	public void CheckAvailableVideo()
	{
		Debug.Log(Chartboost.hasRewardedVideo(CBLocation.Default));
	}

	void OnEnable()
	{
		// Listen to all impression-related events
		Chartboost.didCacheInterstitial += didCacheInterstitialEvent;
		Chartboost.didFailToLoadInterstitial += didFailToCacheInterstitialEvent;
		Chartboost.didClickInterstitial += didClickInterstitial;
		Chartboost.didCloseInterstitial += didCloseInterstitial;
		Chartboost.didCompleteRewardedVideo += didCompleteRewardedVideo;
	}

	/// <summary>
	/// Each handler added in OnEnable is removed here, so the static SDK events stop calling this
	/// component once it is disabled or destroyed.
	/// </summary>
	void OnDisable()
	{
		Chartboost.didCacheInterstitial -= didCacheInterstitialEvent;
		Chartboost.didFailToLoadInterstitial -= didFailToCacheInterstitialEvent;
		Chartboost.didClickInterstitial -= didClickInterstitial;
		Chartboost.didCloseInterstitial -= didCloseInterstitial;
		Chartboost.didCompleteRewardedVideo -= didCompleteRewardedVideo;
	}

	void didCacheInterstitialEvent(CBLocation location)
	{
		Debug.Log("didCacheInterstitialEvent: " + location);
	}

	void didFailToCacheInterstitialEvent(CBLocation location, CBImpressionError error)
	{
		Debug.Log("didFailToCacheInterstitialEvent: " + location + ", error: " + error);
	}

	void didCompleteRewardedVideo(CBLocation location, int value)
	{
		// The reward value the SDK reports is only written to the log.
		Debug.Log("did complete rewarded video: " + value);
	}

	void didClickInterstitial(CBLocation location)
	{
		Debug.Log("did click interstitial: " + location);
	}

	void didCloseInterstitial(CBLocation location)
	{
		Debug.Log("did close interstitial: " + location);
	}
}
