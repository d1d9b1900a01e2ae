/*
 * Limits full-screen video ads to maxAdsPerSession per cooldown window. The count, window length
 * and cap come from stats, and the time the window ends is kept in ObscuredPrefs. ShowFullScreenAd
 * shows an ad only when server time is past that end and the cap isn't reached. Reaching the cap
 * schedules a notification, sets the end sessionDuration seconds ahead and resets the count.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using System;

public class VideoAdsCooldown : MonoBehaviour
{
	const string ADS_AVAILABLE_AFTER = "ads_AvailableAfter";
	static VideoAdsCooldown instance;

	int watchedAdsCount;
	/// <summary>
	/// These initial values are replaced in Awake by values read from stats.
	/// </summary>
	int sessionDuration = 60*60;
	int maxAdsPerSession = 2;

	DateTime adsAvailableAfter;

	public static VideoAdsCooldown Instance
	{
		get
		{
			return instance;
		}
	}

	void Awake ()
	{
		instance = this;
		watchedAdsCount = StatsManager.GetStat("ads_AdsWatchedThisSession");
		sessionDuration = StatsManager.GetStat("ads_AdCooldownDuration");
		maxAdsPerSession = StatsManager.GetStat("ads_MaxAdsPerCooldown");

		string availableAfter = ObscuredPrefs.GetString(ADS_AVAILABLE_AFTER, String.Empty);
		// An empty or unreadable stored string leads to DateTime's minimum value, so ads count as
		// available at once.
		try
		{
			adsAvailableAfter = Convert.ToDateTime(availableAfter);
		}
		catch
		{				
			adsAvailableAfter = new DateTime();
		}
	}

	public bool VideoAdsOnCooldown
	{
		get
		{
			return watchedAdsCount >= maxAdsPerSession || TimeManager.Instance.ServerTime < adsAvailableAfter;
		}
	}

	public TimeSpan AdsAvailableIn
	{
		get
		{
			return adsAvailableAfter - TimeManager.Instance.ServerTime;
		}
	}

	public float CooldownPercent
	{
		get
		{
			// For example, 1800 seconds left of a 3600-second window gives 0.5. The value goes
			// negative once the end time has passed.
			return (float)AdsAvailableIn.TotalSeconds / (float)sessionDuration;
		}
	}

	void ShowTryAgainLater()
	{
		UIUtil.Instance.uiManager.loadingIcon.SetActive (false);
		UIUtil.ShowMessageBox(Localization.Get("OUPS_KEY"), Localization.Get("ADS_NOT_AVAILABLE"));
	}

	public void ShowFullScreenAd(IVideoAds advertiser, System.Action<bool> onCompleteCallback=null)
	{
		// Sounds are paused before any check, including when no ad ends up shown.
		AudioManager.instance.PauseAllSounds();
		if (TimeManager.Instance.ServerTime > adsAvailableAfter && watchedAdsCount < maxAdsPerSession)
		{
			if (advertiser.IsAdReady())
			{
				watchedAdsCount++;
				StatsManager.SetStat("ads_AdsWatchedThisSession", watchedAdsCount);

				AudioManager.instance.StopMainTheme(0f);
				advertiser.ShowFullScreenAd(onCompleteCallback);
			}
			else
			{
				if(onCompleteCallback!=null)
					onCompleteCallback(false);
				ShowTryAgainLater();
			}

			// This check also runs when no ad was ready, but the count only grows when an ad is
			// shown.
			if(watchedAdsCount >= maxAdsPerSession)
			{
				// Integer division gives whole hours, so 5400 seconds becomes 1.
				NotificationRegistration.ScheduleAdReadyNotification(sessionDuration/3600);
				adsAvailableAfter = TimeManager.Instance.ServerTime.AddSeconds(sessionDuration);
				ObscuredPrefs.SetString(ADS_AVAILABLE_AFTER, adsAvailableAfter.ToString());
				StatsManager.SetStat("ads_AdsWatchedThisSession", 0);
				watchedAdsCount = 0;
			}
		}
	}
}
