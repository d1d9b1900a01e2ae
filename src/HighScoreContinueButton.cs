/*
 * On click, switches to the daily mission reward state and logs an analytics event.
 */
using UnityEngine;

public class HighScoreContinueButton : MonoBehaviour
{
    void OnClick ()
    {
        GameStateManager.Instance.SwitchState(new DailyMissionRewardState());
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("ui:highscore");
    }
}
