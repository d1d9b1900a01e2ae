// Stand-in for the Chartboost SDK (ChartboostSDK.Chartboost, CBLocation, CBImpressionError): no network is used; there is no ad fill unless a test gave it; each ad shown or missing is logged.
using System;
using UnityEngine;

namespace ChartboostSDK
{
	public static class Chartboost
	{
		static bool fill;

		public static event Action<CBLocation> didCacheInterstitial;
		public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial;
		public static event Action<CBLocation> didClickInterstitial;
		public static event Action<CBLocation> didCloseInterstitial;
		public static event Action<CBLocation, int> didCompleteRewardedVideo;

		/// <summary>
		/// Test hook: whether ads (interstitials and rewarded videos) have fill.
		/// </summary>
		public static void SetFillForTest(bool hasFill)
		{
			fill = hasFill;
		}

		public static void cacheInterstitial(CBLocation location)
		{
			if (fill)
				didCacheInterstitial?.Invoke(location);
			else
				didFailToLoadInterstitial?.Invoke(location, CBImpressionError.NoAdFound);
		}

		public static bool hasInterstitial(CBLocation location)
		{
			return fill;
		}

		public static void showInterstitial(CBLocation location)
		{
			Debug.Log("Chartboost: interstitial at " + location + (fill ? " shown" : ": no ad"));
			if (fill)
				didCloseInterstitial?.Invoke(location);
			else
				didFailToLoadInterstitial?.Invoke(location, CBImpressionError.NoAdFound);
		}

		public static bool hasRewardedVideo(CBLocation location)
		{
			return fill;
		}

		public static void showRewardedVideo(CBLocation location)
		{
			Debug.Log("Chartboost: rewarded video at " + location + (fill ? " shown" : ": no ad"));
			if (fill)
				didCompleteRewardedVideo?.Invoke(location, 0);
		}
	}

	public class CBLocation
	{
		public static readonly CBLocation Default = new CBLocation("Default");
		readonly string name;

		CBLocation(string name)
		{
			this.name = name;
		}

		public override string ToString()
		{
			return name;
		}
	}

	public enum CBImpressionError
	{
		NoAdFound
	}
}
