/*
 * On enable, picks the popup text by rewardId, looks up the reward and sets its icon. It then
 * starts a coroutine that shows the holder after delay seconds and plays the open-screen sound.
 * GiveReward grants the reward and opens the chest reward panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GiftPopupHandler : MonoBehaviour
{
	public GameObject holder;
	public UILabel desc;
	public UILabel amount;
    public float delay;
    public string rewardId;
    public UISprite rewardIcon;
    
    private Reward rewardToGive;

	void OnEnable ()
	{
        switch (rewardId)
        {
            // Shown at most once: it returns before the holder is activated if the GiftedPotions
            // stat or the WasGivenGiftPopup pref is 1, and GiveReward sets that stat.
            case "R_SAFEGUARD_3":
                if (StatsManager.GetStat("GiftedPotions") == 1 || PlayerPrefs.GetInt("WasGivenGiftPopup", 0) == 1)
                    return;
                
                rewardToGive = RewardManager.Instance.GetRewardById(rewardId);
                // The localized title is a format string, and the reward value fills its first
                // placeholder.
                desc.text = string.Format(Localization.Get(rewardToGive.title), rewardToGive.value);
                amount.text = rewardToGive.value.ToString();
                break;
            
            case "R_REWARD_MISSIONS":
                desc.text = Localization.Get ("MAXIMUM_LEVEL_KEY");
                rewardId = "R_REWARD_MISSIONS";
                // These popups appear at once, overriding any delay set in the Inspector.
                delay = 0f;
                break;
            
            case "R_REWARD7":
                desc.text = Localization.Get("WOODCHEST_LEVEL_KEY");
                rewardId = "R_REWARD7";
                delay = 0f;
                break;
            
            // Any other rewardId returns without showing anything.
            default:
                return;
        }
        
        rewardToGive = RewardManager.Instance.GetRewardById(rewardId);

        if (rewardIcon != null)
        {
            rewardIcon.spriteName = rewardToGive.iconId;
            rewardIcon.MakePixelPerfect();
        }

	    StartCoroutine(ApplyDelay());
	}

	public void GiveReward ()
	{
		rewardToGive.Give (true);
		if (rewardId.Equals ("R_SAFEGUARD_3")) {
			StatsManager.SetStat ("GiftedPotions", 1);
		}
		UIUtil.SetPanelActive ("ChestRewardPanel", true);
	}

	void OnDisable ()
	{
		StopCoroutine (ApplyDelay ());
	}

	IEnumerator ApplyDelay ()
	{
		yield return new WaitForSeconds (delay);
        holder.SetActive(true);
		AudioManager.instance.PlayOpenScreen ();
	}
}
