/*
 * Sends the player to one of three social pages and grants a one-time reward when they come back.
 * Each Like method sets a pending stat before opening its page. When the app regains focus in the
 * shop state, CheckForLikes rewards each pending page whose rewarded stat is still 0, marks it as
 * rewarded, and clears the pending flag. RewardPlayer gives the R_USER_LIKE reward, refreshes the
 * shown total, shows a message and logs an analytics source event.
 */
using UnityEngine;

public class LikeUsOnFacebookManager : MonoBehaviour
{
	string SELDETRA_FB_ID = "FACEBOOK_PAGE_ID_1";
	string JALRONIA_FB_ID = "FACEBOOK_PAGE_ID_2";
	string JALVANIA_FB_ID = "FACEBOOK_PAGE_ID_3";

	/// <summary>
	/// Set in Awake, so Instance returns the instance that woke last.
	/// </summary>
	static LikeUsOnFacebookManager instance;

	public static LikeUsOnFacebookManager Instance
	{
		get
		{
			return instance;
		}
	}

	void Awake()
	{
		instance = this;
	}

	public void LikeSeldeTra()
	{
		StatsManager.SetStat("Liked_SeldeTra_but_not_yet_rewarded", 1);
		Application.OpenURL("http://www.facebook.com/" + SELDETRA_FB_ID);
	}
	public void LikeJalroniaGames()
	{
		StatsManager.SetStat("Liked_Jalronia_but_not_yet_rewarded", 1);
		Application.OpenURL("http://www.facebook.com/" + JALRONIA_FB_ID);
	}
	public void LikeJalvaNia()
	{
		StatsManager.SetStat("Liked_JalvaNia_but_not_yet_rewarded", 1);
		Application.OpenURL("http://www.facebook.com/" + JALVANIA_FB_ID);
	}

	public void CheckForLikes()
	{
		if (StatsManager.GetStat("Liked_SeldeTra_but_not_yet_rewarded") == 1)
		{
			if (StatsManager.GetStat("Liked_SeldeTra") == 0)
			{
				RewardPlayer();
				StatsManager.SetStat("Liked_SeldeTra", 1);
			}
			// The pending flag is cleared even when the page was rewarded before, so later likes
			// of the same page give nothing.
			StatsManager.SetStat("Liked_SeldeTra_but_not_yet_rewarded", 0);
		}
		if (StatsManager.GetStat("Liked_Jalronia_but_not_yet_rewarded") == 1)
		{
			if (StatsManager.GetStat("Liked_Jalronia") == 0)
			{
				RewardPlayer();
				StatsManager.SetStat("Liked_Jalronia", 1);
			}
			StatsManager.SetStat("Liked_Jalronia_but_not_yet_rewarded", 0);
		}
		if (StatsManager.GetStat("Liked_JalvaNia_but_not_yet_rewarded") == 1)
		{
			if (StatsManager.GetStat("Liked_JalvaNia") == 0)
			{
				RewardPlayer();
				StatsManager.SetStat("Liked_JalvaNia", 1);
			}
			StatsManager.SetStat("Liked_JalvaNia_but_not_yet_rewarded", 0);
		}		
	}

	void OnApplicationFocus(bool focusStatus)
	{

		// Likes are checked only on regaining focus in the shop. Pending flags stay set until such
		// a return.
		if (focusStatus && GameStateManager.Instance.State is ShopState)
		{
			CheckForLikes();	
		}
	}

	public void RewardPlayer()
	{
		Reward reward = RewardManager.Instance.GetRewardById("R_USER_LIKE");
		reward.Give(true);
		UIUtil.Instance.uiManager.RefreshTotalAmount();
		UIUtil.ShowMessageBox(Localization.Get("S_CONGRATULATIONS"), Localization.Get("HAVE_EARNED_KEY") + " " + reward.value + " " + Localization.Get("S_SOULGEMS"));
		GameAnalyticsSDK.Events.GA_Resource.NewEvent(GameAnalyticsSDK.GAResourceFlowType.Source, reward.affectedStat, reward.value, "reward", reward.id);
	}
}
