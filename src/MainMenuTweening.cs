/*
 * Shows whether the current hero can be played. The play label gets localized tap-to-play or
 * locked text, the tap-for-info hint appears only when locked, and the glowing label takes the
 * matching text and glow colours. UpdatePlayStatus, reached through the static instance set in
 * Awake, looks up the current hero and redraws only when its lock state changed. OnEnable always
 * redraws from the last computed state.
 */
using UnityEngine;

public class MainMenuTweening : MonoBehaviour {
    public static MainMenuTweening instance;
    public UIAnchor playButtonAnchor;
    public UILabel playButton;
    public GlowingLabel glowingLabel;
    public Color playTextColor;
    public Color playGlowColor;
    public Color lockedTextColor;
    public Color lockedGlowColor;
    public GameObject noUIHolder;
    public GameObject promotionSprite;
    public GameObject tapForInfo;

    private enum CurrentStatus {
        none,
        locked,
        unlocked,
    }
    /// <summary>
    /// Both fields start as none, which UpdateLabel treats like locked, so before the first
    /// UpdatePlayStatus the button shows the locked look.
    /// </summary>
    private CurrentStatus newStatus;
    private CurrentStatus status;

    void Awake() {
        instance = this;
    }
	void OnEnable () {
        UpdateLabel();
    }

    void UpdateLabel() {
        Color glowingLabelStartingColor, glowingLabelStartingGlowColor;
        if (newStatus == CurrentStatus.unlocked) {
            playButton.text = Localization.Get("TAP_TO_PLAY_KEY");
            tapForInfo.SetActive(false);

            glowingLabelStartingColor = playTextColor;
            glowingLabelStartingGlowColor = playGlowColor;
        } else {
            playButton.text = Localization.Get("LOCKED_KEY");
            tapForInfo.SetActive(true);

            glowingLabelStartingColor = lockedTextColor;
            glowingLabelStartingGlowColor = lockedGlowColor;
        }
        glowingLabel.textColor = glowingLabelStartingColor;
        glowingLabel.glowColor = glowingLabelStartingGlowColor;
        glowingLabel.RefreshLabel();
    }

	public void UpdatePlayStatus() {
        BreadcrumbManager.Instance.Refresh();
        UnlockableObjectInfo item = HeroManager.Instance.GetItemByHash(StatsManager.GetStat("CurrentHero"));
        if (item.IsLocked) {
            newStatus = CurrentStatus.locked;
        } else {
            newStatus = CurrentStatus.unlocked;
        }
        // The first call always redraws because status is still none; later calls skip UpdateLabel
        // unless the hero's lock state flipped.
        if (newStatus != status)
        {
            UpdateLabel();
        }
        status = newStatus;
	}
}
