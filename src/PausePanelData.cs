/*
 * Fills the pause panel each time it is enabled. It shows the daily challenge block or a
 * not-available notice, the mission lines with check or number markers, the rounded distance left
 * to the daily target, the reward icon, and the pending or completed layout. The notice asks for
 * an internet connection when the device is offline and no daily is available; otherwise it says
 * there is no daily. A coroutine then rewrites the remaining daily time about once per real second
 * until the object is disabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PausePanelData : MonoBehaviour {

    const string PLEASE_CONNECT_TO_INTERNET = "PLEASE_CONNECT_TO_INTERNET";
    const string S_NO_DAILY = "S_NO_DAILY";

    public UILabel dailyChallengeCompleted;
    public UILabel dailyChallengeProgression;
    public UILabel dailyChallengeProgressionText;
    public UISprite dailyChallengIcon;
    public UILabel dailyChallengeAmount;
    public UILabel dailyChallengeTime;
    public GameObject completeIn;
    public GameObject comebackIn;

    public GameObject dailyData;
    public GameObject dailyNotAvailable;
    public GameObject missionsNotAvailable;
    public UILocalize dailyNotAvailableLabel;

    public UILabel[] challenges;
    public UILabel[] challengeTasks;

    public GameObject[] checks;
    public GameObject[] numbers;

    private int aproximateDistanceLeft;

    /// <summary>
    /// Sets one mission line directly; taskIndex must be within the challenges array.
    /// </summary>
    public void SetTaskText(int taskIndex, string s) {
        challenges[taskIndex].text = s;
    }
    
    void OnEnable () {
        ChallengeManager.Instance.RefreshDaily();
        if (Application.internetReachability == NetworkReachability.NotReachable 
            && ChallengeManager.Instance.DailyState == ChallengeManager.DailyChallengeState.NotAvailable) {
            dailyNotAvailableLabel.key = PLEASE_CONNECT_TO_INTERNET;
            SetDailyNotAvailable();
        } else {
            dailyNotAvailableLabel.key = S_NO_DAILY;
            if (ChallengeManager.Instance.DailyState == ChallengeManager.DailyChallengeState.NotAvailable) {
                SetDailyNotAvailable();
            } else {
                NGUITools.SetActive( dailyData, true );
                NGUITools.SetActive( dailyNotAvailable, false );
            }
        }

        // Runs after the daily branch, so during the tutorial the daily block is hidden even when
        // a daily exists.
        if (StatsManager.GetStat( "TutorialDone" ) == 0) {
            NGUITools.SetActive( missionsNotAvailable, true );
            SetDailyNotAvailable();
        } else {
            NGUITools.SetActive( missionsNotAvailable, false );
        }
        
        StartCoroutine( StartTimeRemainingRefreshing() );
        CompleteMissionLabels();

        // Example: a target of 5000 and a distance of 1234 leave 3766, which is rounded down to
        // 3700. If 60 is left and the daily is not done, 100 is shown. Once the daily is done, a
        // negative value rounds toward zero, since C# % keeps the sign: -250 becomes -200.
        aproximateDistanceLeft = StatsManager.GetStat("DailyDistanceTarget") - (int)ForwardMovement.Instance.GetDistance();
        if (aproximateDistanceLeft <= 100 && StatsManager.GetStat("DailyMissionDone") == 0) {
            aproximateDistanceLeft = 100;
        } else {
            aproximateDistanceLeft -= aproximateDistanceLeft % 100;
        }

        Reward dailyPrize = RewardManager.Instance.GetRewardById("SPECIAL_DAILY_REWARD");
        // The first comma-separated field of prefabName must be an integer; otherwise int.Parse
        // throws and the rest of OnEnable is skipped.
        int thirdNumber = int.Parse(dailyPrize.prefabName.Split(',')[0]);

        if (!ChallengeManager.Instance.IsTodaySpecial()) {
            dailyChallengIcon.spriteName = ChallengeManager.Instance.CurrentDaily.SignificantReward.iconId;
            dailyChallengeAmount.text = ChallengeManager.Instance.CurrentDaily.SignificantReward.value + "x"; 
        } else {
            dailyChallengIcon.spriteName = dailyPrize.iconId;
            dailyChallengeAmount.text = string.Empty;
            dailyChallengIcon.MakePixelPerfect();
        }

        dailyChallengeProgression.text = aproximateDistanceLeft.ToString();
        // Only a value of 1 counts as completed; any other value shows the pending layout with the
        // distance left.
        if (StatsManager.GetStat("DailyMissionDone") == 1) {
            completeIn.SetActive(false);
            comebackIn.SetActive(true);
            dailyChallengeProgression.gameObject.SetActive(false);
            dailyChallengeCompleted.gameObject.SetActive(true);
            dailyChallengeProgressionText.gameObject.SetActive(false);
        } else {
            completeIn.SetActive(true);
            comebackIn.SetActive(false);
            dailyChallengeProgression.gameObject.SetActive(true);
            dailyChallengeCompleted.gameObject.SetActive(false);
            dailyChallengeProgressionText.gameObject.SetActive(true);
        }

    }

    void SetDailyNotAvailable()
    {
        NGUITools.SetActive( dailyNotAvailable, true );
        NGUITools.SetActive( dailyData, false );
        
    }

    void CompleteMissionLabels()
    {
        // Challenge i fills row i, so challenges, checks and numbers need at least as many entries
        // as CurrentChallenges.
        for (int i = 0; i < ChallengeManager.Instance.CurrentChallenges.Count; i++) {
            GetMissionsData(ChallengeManager.Instance.CurrentChallenges[i], i);
        }
    }

    public void GetMissionsData( Challenge challenge, int uiIndex )
    {
        // The first line of the challenge's string form is a localization key, formatted with the
        // task's target value. After the tutorial, a second line is appended in parentheses inside
        // an NGUI colour tag.
        string[] challengeUI = challenge.ToString().Split( '\n' );
        string translatedText = Localization.Get( challengeUI[0].ToString() );
        string missionText = string.Format( translatedText, challenge.SignificantTask.TargetValue );

        if (StatsManager.GetStat( "TutorialDone" ) == 0) {
            challenges[uiIndex].text = missionText;
        } else {
            challenges[uiIndex].text = missionText + " [EAFF32](" + challengeUI[1] + ")[-]";
        }
        ChangeStatus(uiIndex, challenge.state == Challenge.ChallengeState.AwaitingReward);
    }
    
    IEnumerator StartTimeRemainingRefreshing() {
        yield return new WaitForEndOfFrame();
        ChallengeManager.Instance.CheckForMidnight();
        dailyChallengeTime.text = ChallengeManager.Instance.GetDailyChallengeTime();
        // WaitForSeconds uses scaled time, so multiplying by timeScale keeps the refresh near one
        // real second: at timeScale 3 it waits 3 scaled seconds.
        float secondsToWait = 1f * Time.timeScale;
        yield return new WaitForSeconds ( secondsToWait );
        // Each pass starts the next pass as a new coroutine, and all of them stop when the object
        // is disabled.
        StartCoroutine(StartTimeRemainingRefreshing());
    }

    void ChangeStatus(int missionNr, bool missionComplete) {
        if (missionComplete) {
            numbers[missionNr].SetActive(false);
            checks[missionNr].SetActive(true);
        } else {
            checks[missionNr].SetActive(false);
            numbers[missionNr].SetActive(true);
        }
    }
}
