// Stand-in for the GameAnalytics SDK (GameAnalytics, GA_Design, GA_Resource, GA_Business): no network is used; events are only recorded in memory.
using System.Collections.Generic;

namespace GameAnalyticsSDK
{
	public static class GameAnalytics
	{
		/// <summary>
		/// Test hook: every event the game sent, in order, e.g. "design:ui:shop" or "resource:Sink:gems:character:Astrid:100".
		/// </summary>
		public static readonly List<string> EventsForTest = new List<string>();

		public static void NewDesignEvent(string eventName)
		{
			EventsForTest.Add("design:" + eventName);
		}

		public static void NewDesignEvent(string eventName, float eventValue)
		{
			EventsForTest.Add("design:" + eventName + ":" + eventValue);
		}

		public static void SetCustomDimension01(string customDimension)
		{
			EventsForTest.Add("dimension01:" + customDimension);
		}
	}
}

namespace GameAnalyticsSDK.Events
{
	public static class GA_Design
	{
		public static void NewEvent(string eventName)
		{
			GameAnalytics.NewDesignEvent(eventName);
		}
	}

	public static class GA_Resource
	{
		public static void NewEvent(GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId)
		{
			GameAnalytics.EventsForTest.Add("resource:" + flowType + ":" + currency + ":" + itemType + ":" + itemId + ":" + amount);
		}
	}

	public static class GA_Business
	{
		public static void NewEvent(string currency, int amount, string itemType, string itemId, string cartType)
		{
			GameAnalytics.EventsForTest.Add("business:" + currency + ":" + amount + ":" + itemType + ":" + itemId + ":" + cartType);
		}
	}
}
