/*
 * Friends-only switch for the platform leaderboard. Clicks are ignored while the panel loads;
 * otherwise it shows the loading icon and refreshes with the toggle's value. Enabling resets it to
 * off.
 */
using UnityEngine;
using Beebyte.Obfuscator;

public class ToggleFriendsOnlyGC : MonoBehaviour {
	bool toggleValue;
	
	void OnClick() {
		if (!SocialPanel.Instance().IsLoading()) {
			if (gameObject.GetComponent<UIToggle>() != null) {
				toggleValue = gameObject.GetComponent<UIToggle>().value;
			}
			SocialPanel.Instance().loadingIcon.SetActive(true);
			SocialManager.Instance.socialNetwork.RefreshLeaderboard(toggleValue);
		}
	}

	void OnEnable() {
		toggleValue = false;
		gameObject.GetComponent<UIToggle>().value = false;
	}

	public void SetToggle(bool val) {
		toggleValue = val;
		gameObject.GetComponent<UIToggle>().value = val;
	}
}
