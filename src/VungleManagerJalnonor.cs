/*
 * Wraps the Vungle SDK as an IVideoAds provider. Awake stores the instance and initializes the
 * SDK. IsAdReady reports whether an ad is cached, and ShowFullScreenAd stores the callback and
 * plays an ad. While enabled, the viewed-ad event calls the stored callback with true only when at
 * least minimumPercentForReward of the ad was watched. Each newly cached ad makes the main menu
 * try to pop in its reward button.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class VungleManagerJalnonor : IVideoAds
{
	static VungleManagerJalnonor instance;

	const string REWARD_ID = "R_AD_VUNGLE";
	static System.Action hp;
	const string Android_App_Id = "VUNGLE_ANDROID_APP_ID";
	const string Android_Reporting_API_Id = "VUNGLE_ANDROID_APP_ID";
	const string iOS_App_Id = "VUNGLE_IOS_APP_ID";
	const string iOS_Reporting_API_Id = "VUNGLE_IOS_APP_ID";

	public float minimumPercentForReward = 0.9f;

	public static VungleManagerJalnonor Instance
	{
		get
		{
			return instance;
		}
	}

	void Awake()
	{
		instance = this;

		Vungle.init(Android_App_Id, iOS_App_Id, string.Empty);

		IsAdReady();
	}

	public override bool IsAdReady ()
	{
		if(Vungle.isAdvertAvailable())
			return true;
		else
			return false;
	}
	public override void ShowFullScreenAd (System.Action<bool> onCompleteCallback = null)
	{
		onWatchComplete = onCompleteCallback;
		Vungle.playAd(true, "user", 6);
	}
	void OnEnable ()
	{
		Vungle.onAdViewedEvent += vungleMoviePlayedEvent;
		//doing this to fix nullreference until it becomes an event
		Vungle.onCachedAdAvailableEvent += () =>
		{
			return;
		};
		Vungle.onCachedAdAvailableEvent += AdvertisementManager.Instance.mainMenuAds.PopInChestButton;
	}

	void OnDisable ()
	{
		// Removing the handlers stops a disabled object from reacting to SDK events.
		Vungle.onAdViewedEvent -= vungleMoviePlayedEvent;
		Vungle.onCachedAdAvailableEvent -= AdvertisementManager.Instance.mainMenuAds.PopInChestButton;
	}

	private void vungleMoviePlayedEvent (double timeWatched,double totalDuration)
	{
		// With 0.9 and a 30-second ad, 27 seconds or more calls the callback with true. A shorter
		// view calls nothing.
		if (timeWatched >= minimumPercentForReward * totalDuration)
		{
			if (onWatchComplete != null)
				onWatchComplete(true);
		}
	}
}
