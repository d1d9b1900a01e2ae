/*
 * Drives a fill sprite for daily distance progress. Until checkpointInstanced is set, each frame
 * fills it with the share of the daily distance target already covered. Once it is set, a single
 * LeanTween value tween runs the fill from its current amount to full over fillRemainingInSeconds.
 * Disabling clears both flags, so the next showing tracks distance again.
 */
using UnityEngine;

public class DropdownDailyFill : MonoBehaviour
{
    #region Attributes

    public static DropdownDailyFill instance;

    public UISprite fillSprite;

    float fillAmount;
    [HideInInspector]
    public bool checkpointInstanced;

    bool remainderFillingCalled;
	public float fillRemainingInSeconds = 5f;

    #endregion

    #region MonoBehaviour

    private void Awake()
    {
        instance = this;
    }

    private void Update()
    {
        if (!checkpointInstanced)
        {
            UpdateFill();
        }
        else
        {
            if (!remainderFillingCalled)
                KeepFilling();
        }
    }
    #endregion

    #region Methods

    private void UpdateFill()
    {
        float dailyFill = 0;

        dailyFill = DailyCheckpointManager.Instance.GetDistanceLeft() / (float)StatsManager.GetStat("DailyDistanceTarget");

        // E.g. 300 left of a 1000 target gives 1 - 0.3 = 0.7 filled.
        fillSprite.fillAmount = 1 - dailyFill;
    }

    private void KeepFilling()
    {
        LeanTween.value(gameObject, FillWithValue, fillSprite.fillAmount, 1, fillRemainingInSeconds);
        // The flag keeps Update from starting the tween again on later frames.
        remainderFillingCalled = true;
    }

    public void FillWithValue(float val)
    {
        fillSprite.fillAmount = val;
    }

    private void OnDisable()
    {
        remainderFillingCalled = false;
        checkpointInstanced = false;
    }
    #endregion
}
