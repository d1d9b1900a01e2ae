/*
 * Reuses the chest reward screen for the daily streak reward by overriding Continue and Action.
 * Continue picks the special daily reward on special days, otherwise the significant reward of the
 * daily challenge at the streak index. It then shows soulgems as a spinning model, hands chests to
 * ChestRewardState, or treats any other reward as a hero unlock. In every case it marks the
 * current daily as rewarded. The continue tap in Action leaves for the main menu or for the chest
 * reward state, depending on the previous state.
 */
using UnityEngine;

public class DailyRewardController : ChestRewardController
{
    /// <summary>
    /// Parent chain for the spawned model: the height holder moves in y, the rotation holder spins,
    /// and Reset restores both.
    /// </summary>
    public Transform rewardHeightHolder;
    public Transform rewardRotationHolder;
    public float rewardScale;
    public float scaleDuration = 1f;
    public float movementDuration = 1f;
    public float rotationDuration = 1f;

    GameObject rewardObj;
    int dailyProgress;
    Quaternion initialRotation;

    public float initialY;
    public float targetY;
    public LeanTweenType scaleEaseType;
    public LeanTweenType movementEaseType;
    public float rotationAmount;
    public LeanTweenType rotationEaseType;
    int rewardAmountNumber;
    bool specialDailyAcquired;

    Reward reward;

    #region MonoBehaviours

    protected override void Awake()
    {
        base.Awake();
        initialRotation = rewardRotationHolder.localRotation;
    }

    #endregion

    public override void Continue()
    {
        Reset();
        // The stat is one past the array index; e.g. a stat of 3 reads dailyChallenges[2].
        dailyProgress = StatsManager.GetStat("DailyStreakProgression") - 1;

        if (ChallengeManager.Instance.IsTodaySpecial())
        {
            reward = RewardManager.Instance.GetRewardById("SPECIAL_DAILY_REWARD");
        }
        else
        {
            reward = ChallengeManager.Instance.dailyChallenges[dailyProgress].SignificantReward;
        }

        // Only the first comma-separated entry of affectedStat decides how the reward is shown.
        var resource = reward.affectedStat.Split(',')[0];

        if (resource.Equals("Soulgems"))
        {
            ShowSoulgemsAsReward();
        }
        else if (resource.Equals("GoldChests"))
        {
            ShowChestAsReward();
        }
        else
        {
            // For any other reward, prefabName is read as a comma list whose second entry is the
            // hero's localization key; its StableHashCode is passed along with the localized name.
            var heroKey = reward.prefabName.Split(',')[1];
            UIUtil.Instance.ShowUnlockHeroPanel(HeroPreview.HeroPreviewType.HeroUnlocked, Localization.Get(heroKey), heroKey.StableHashCode());
        }

        // Reached on every path, including the hand-off to the chest state.
        ChallengeManager.Instance.CurrentDaily.state = Challenge.ChallengeState.Rewarded;
    }

    private void ShowSoulgemsAsReward()
    {
        // Shows the reward chosen in Continue, the special one on special days.
        rewardObj = GameObject.Instantiate(RewardManager.Instance.GetRewardModel(reward));
        rewardObj.transform.parent = rewardRotationHolder;
        rewardObj.transform.localPosition = Vector3.zero;
        rewardObj.transform.localRotation = Quaternion.identity;
        rewardObj.transform.localScale = Vector3.zero;
        rewardObj.layer = LayerMask.NameToLayer("NewUI");

        rewardAmountNumber = reward.value;

        rewardAmount.text = rewardAmountNumber.ToString();
        rewardName.key = reward.title;

        // Grows the model to rewardScale, lifts the height holder to targetY and spins the
        // rotation holder by rotationAmount degrees about local up, each with its own duration and
        // ease.
        LeanTween.scale(rewardObj, new Vector3(rewardScale, rewardScale, rewardScale), scaleDuration).setEase(scaleEaseType);
        LeanTween.moveLocalY(rewardHeightHolder.gameObject, targetY, movementDuration).setEase(movementEaseType);
        LeanTween.rotateAroundLocal(rewardRotationHolder.gameObject, Vector3.up, rotationAmount, rotationDuration).setEase(rotationEaseType);

        // Setting the continue phase here means the next Action tap leaves the screen.
        buttonLabel.key = ChestRewardController.TAP_TO_CONTINUE;
    }

    private void ShowChestAsReward()
    {
        GameStateManager.Instance.SwitchState(new ChestRewardState());
    }


    /// <summary>
    /// Unlike the base class, the continue tap doesn't call Continue; it switches state instead.
    /// </summary>
    public override void Action()
    {
        if (buttonLabel.key == TAP_TO_OPEN)
        {
            OpenChest();
            buttonLabel.key = TAP_TO_CONTINUE;
            buttonLabel.gameObject.SetActive(false);
            buttonLabel.gameObject.SetActive(true);
        }
        else if (buttonLabel.key == TAP_TO_CONTINUE)
        {
            buttonLabel.key = TAP_TO_OPEN;
            buttonLabel.gameObject.SetActive(false);
            buttonLabel.gameObject.SetActive(true);

            if (GameStateManager.Instance.PreviousState is MainMenuState)
            {
                GameStateManager.Instance.SwitchState(new MainMenuState());
            }
            else
            {
                GameStateManager.Instance.SwitchState(new ChestRewardState());
            }


        }
    }

    /// <summary>
    /// Returns the holders to initialY and to the rotation captured in Awake, and destroys the
    /// model left from the previous showing; only the first child is removed.
    /// </summary>
    private void Reset()
    {
        rewardHeightHolder.localPosition = new Vector3(rewardHeightHolder.localPosition.x, initialY, rewardHeightHolder.localPosition.z);
        rewardRotationHolder.localRotation = initialRotation;
        if (rewardRotationHolder.childCount > 0)
        {
            Destroy(rewardRotationHolder.GetChild(0).gameObject);
        }
    }
}
