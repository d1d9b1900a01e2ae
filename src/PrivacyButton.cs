/*
 * On click, retitles the panel with the localized privacy-policy text, shows the privacy content
 * and hides the about content.
 */
using UnityEngine;
using GameAnalyticsSDK;

public class PrivacyButton : MonoBehaviour {
    public UILabel title;
    public GameObject privacy;
    public GameObject about;

    void OnClick() {
        title.text = Localization.Get("PRIVACY_POLICY_KEY");
        if (!privacy.activeSelf) {
            privacy.SetActive(true);
        }
        if (about.activeSelf) {
            about.SetActive(false);
        }
    }
}
