/*
 * Fills a label with a reward's amount and localized stat name, or with the already-visited text
 * when the flagged stat equals 1. The label refreshes on enable and again one second after the app
 * regains focus.
 */
using UnityEngine;
using System.Collections;

public class FreeCoinRewardInfo : MonoBehaviour {
	public string rewardId;
	public UILabel label;
	public bool checkIfFBPageIsLiked;
	public string flagToCheck;

	void OnEnable () {
		SetLabel();
	}

	void SetLabel() {
		if(checkIfFBPageIsLiked && StatsManager.GetStat(flagToCheck) == 1){
			label.text = Localization.Get("ALREADY_VISITED");			
			return;
		}

		Reward reward = RewardManager.Instance.GetRewardById(rewardId);
		if (reward != null) {
			string value = reward.value.ToString();
			// Only the first comma-separated stat name is localized and shown.
			string itemName =Localization.Get( reward.affectedStat.Split(',')[0]);
			label.text = value + " " + itemName;
		}
	}

	void OnApplicationFocus( bool focusStatus ) {
		if (focusStatus) {
			StartCoroutine(WaitAndSetLabel());
		}
	}

	IEnumerator WaitAndSetLabel () {
		yield return new WaitForSeconds(1f);
		SetLabel();
	}
}
