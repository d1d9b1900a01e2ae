using UnityEngine;

/// <summary>
/// One mission row of the missions panel. Its completion animation gives the mission's reward and
/// replaces the challenge, counts the experience into the panel's bar and moves the rows into
/// their new order before the panel goes on to the next completed mission.
/// </summary>
public class MissionTabInfo : MonoBehaviour
{
    public UILabel challenge;
    public UILabel missionExperience;
    public UILabel remainingTasks;
    public UILabel skippingCost;
    public int missionNumber;
    public SlideDownDetailsOnClick slideComponent;
    public float completeTime = 1f;
    public float tweenUpTime = 0.3f;

    bool finishOnTweenUp;

    /// <summary>
    /// Runs before the panel moves this tab to the end of its list, so missionNumber still matches
    /// the challenge index, and ReplaceCompletedMisson moves the challenges the same way.
    /// </summary>
    public void DoCompleteAnimation()
    {
        DataForMissionsPanel panel = DataForMissionsPanel.Instance;
        int experience = ChallengeManager.Instance.CurrentChallenges[missionNumber].SignificantReward.value;
        ChallengeManager.Instance.ReplaceCompletedMisson(missionNumber);

        LeanTween.scale(gameObject, Vector3.zero, completeTime).setEase(LeanTweenType.easeInBack);
        LeanTween.value(gameObject, x => panel.AddToCurrentXP((int)x, experience), 0f, experience, completeTime)
            .setOnComplete(() =>
            {
                finishOnTweenUp = true;
                panel.RefreshTopBar();
                panel.SetNewMissionOrder(this);
            });
    }

    /// <summary>
    /// Moves the row to the slot of its mission number; rows sit missionYpositions below the top.
    /// </summary>
    public void TweenUp()
    {
        LeanTween.scale(gameObject, Vector3.one, tweenUpTime);
        LTDescr tween = LeanTween.moveLocalY(gameObject, -DataForMissionsPanel.Instance.missionYpositions[missionNumber], tweenUpTime);
        if (finishOnTweenUp)
        {
            finishOnTweenUp = false;
            tween.setOnComplete(FinishAnimation);
        }
    }

    void FinishAnimation()
    {
        DataForMissionsPanel.Instance.CloseAfterAnimations();
        DataForMissionsPanel.Instance.AnimateCompleteMissions();
    }
}
