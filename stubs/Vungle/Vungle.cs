// Stand-in for the Vungle SDK (Vungle): no network is used; there is no ad unless a test gave one; each ad played or missing is logged.
using System;
using UnityEngine;

public static class Vungle
{
	static bool available, watched;

	public static event Action<double, double> onAdViewedEvent;
	public static event Action onCachedAdAvailableEvent;

	/// <summary>
	/// Test hook: whether an ad is cached, and whether the player watches it to the end or skips it.
	/// </summary>
	public static void SetAdAvailableForTest(bool isAvailable, bool watchedToEnd = true)
	{
		available = isAvailable;
		watched = watchedToEnd;
		if (available)
			onCachedAdAvailableEvent?.Invoke();
	}

	public static void init(string androidAppId, string iosAppId, string windowsAppId)
	{
	}

	public static bool isAdvertAvailable()
	{
		return available;
	}

	public static void playAd(bool incentivized, string user, int orientation)
	{
		Debug.Log("Vungle: video ad" + (!available ? ": no ad" : watched ? " watched to the end" : " skipped"));
		if (available)
			onAdViewedEvent?.Invoke(watched ? 30.0 : 5.0, 30.0);
	}
}
