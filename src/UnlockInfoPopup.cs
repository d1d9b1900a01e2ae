/*
 * Popup that explains how to unlock the hero currently selected in HeroSelection. Opening it
 * blocks swipes and fills its labels. Closing it re-enables swipes and destroys the spawned token
 * model. SetInfo picks one of three layouts: token progress toward the price, daily-streak
 * progress when the price is -1, or a direct purchase price that uses any promotion price.
 * ButtonClicked buys the hero, logs the spend to analytics, reports the achievement and shows the
 * unlock panel.
 */
using System;
using UnityEngine;

public class UnlockInfoPopup : MonoBehaviour
{
	public GameObject tokensHolder;

	public GameObject tokenSpawner;

	public UILabel tokenInfo;

	public UILabel description;

	public GameObject tokenUnlock;

	public GameObject specialUnlock;

	public GameObject daysLabel;

	public UILabel price;

	private HeroInfo heroInfo;

	private void OnEnable()
	{
		HeroSelection.Instance.DisableSwipes();
		this.SetInfo();
	}

	private void OnDisable()
	{
		HeroSelection.Instance.EnableSwipes();
		// Only the first child is removed, matching the single token that SetToken adds on each
		// opening.
		if (this.tokenSpawner.transform.childCount > 0)
		{
			UnityEngine.Object.Destroy(this.tokenSpawner.transform.GetChild(0).gameObject);
		}
	}

	private void SetInfo()
	{
		this.heroInfo = HeroSelection.Instance.current;
		if (this.heroInfo.TokenObject != null)
		{
			this.SetToken();
			// The text shows the stat spent so far against the list price, for example "40 / 100".
			this.tokenInfo.text = string.Format("{0} / {1}", StatsManager.GetStat(this.heroInfo.shopItem.spentStat), this.heroInfo.shopItem.price);
			this.description.text = Localization.Get("UNLOCK_CHARACTER_KEY");
			this.daysLabel.SetActive(false);
			this.tokensHolder.SetActive(true);
			this.tokenUnlock.SetActive(true);
			this.specialUnlock.SetActive(false);
		}
		else if (this.heroInfo.shopItem.price == -1)
		{
			// The required streak is the first comma-separated number in the special reward's
			// prefabName plus one, so a prefabName starting with "6," gives 7.
			int requiredStreak = int.Parse(RewardManager.Instance.GetRewardById("SPECIAL_DAILY_REWARD").prefabName.Split(new char[]
			{
				','
			})[0]) + 1;
			int streak = StatsManager.GetStat("DailyStreakProgression");
			this.tokenInfo.text = string.Format("{0} / {1}", streak, requiredStreak);
			this.description.text = Localization.Get("UNLOCK_SPECIAL_CHARACTER_KEY");
			this.daysLabel.SetActive(true);
			this.tokensHolder.SetActive(false);
			this.tokenUnlock.SetActive(true);
			this.specialUnlock.SetActive(false);
		}
		else
		{
			// A promotion price replaces the list price only in the displayed label.
			int shownPrice = this.heroInfo.shopItem.price;
			if (PromotionManager.Instance.HasPromotion(this.heroInfo.shopItem.id))
			{
				shownPrice = PromotionManager.Instance.GetPromoPrice(this.heroInfo.shopItem.id);
			}
			this.price.text = shownPrice.ToString();
			this.description.text = Localization.Get("BUY_CHARACTER_KEY");
			this.tokenUnlock.SetActive(false);
			this.specialUnlock.SetActive(true);
		}
	}

	private void SetToken()
	{
		GameObject token = NGUITools.AddChild(this.tokenSpawner, this.heroInfo.TokenObject);
		token.name = this.heroInfo.TokenObject.name;
		// The token is scaled by 300 and reset to the spawner's origin with no rotation, then
		// moved, together with its children, to the NewUI layer.
		token.transform.localScale = Vector3.one * 300f;
		token.transform.localPosition = Vector3.zero;
		token.transform.localEulerAngles = Vector3.zero;
		HeroPreview.SetLayerRecursively(token, "NewUI");
	}

	public void ButtonClicked()
	{
		bool flag = ShopManager.Instance.PurchaseItemSuccessful(this.heroInfo.sid);
		if (flag)
		{
			// The analytics sink amount uses the list price, not any promotion price.
			GameAnalyticsSDK.Events.GA_Resource.NewEvent(GameAnalyticsSDK.GAResourceFlowType.Sink, this.heroInfo.shopItem.spentStat, (float)this.heroInfo.shopItem.price, "character", this.heroInfo.sid);
			string achievementID = this.heroInfo.sid;
			// A failure while looking up or reporting the achievement is logged and swallowed, so
			// the popup still closes and the unlock panel still shows.
			try
			{
				achievementID = AchievementIDsMap.Instance.GetPlatformSpecificAchievementID(this.heroInfo.sid);
				SocialManager.Instance.ReportAchievementProgress(achievementID, 100f);
			}
			catch
			{
				Debug.Log("Failed to report achievement.");
			}
			base.gameObject.SetActive(false);
			UIUtil.Instance.ShowUnlockHeroPanel(HeroPreview.HeroPreviewType.WeaponUnlock, this.heroInfo.DisplayName, this.heroInfo.sid.StableHashCode());
		}
	}
}
