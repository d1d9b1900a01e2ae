using System.Collections;
using UnityEngine;

public class RateAppManager : MonoBehaviour 
{
    private static RateAppManager instance;

    public bool HadGoodRun { get; set; }

    private int initialSessionCount;
    private int initialHighscore;
    private int initialChests;

    private bool firstAppSession;

    private float timeToWait = 180.0f;

    string IOS_APP_ID = "YOUR_IOS_APP_ID";
    string ANDROID_APP_ID = "com.ayopagames.asgardrun";
    
    string IOS_URL = "itms-apps://itunes.apple.com/app/id";
    string ANDROID_URL = "http://play.google.com/store/apps/details?id=";

    float openUrlDelay = 0.2f;

    public static RateAppManager Instance
    {
        get { return instance; }
    }
	
	void Awake () 
    {
        instance = this;

        initialSessionCount = StatsManager.GetStat("NumberOfSessions");
        initialHighscore = StatsManager.GetStat("Highscore");
        initialChests = StatsManager.GetStat("Chests");
        firstAppSession = initialSessionCount == 0;
    }

	public void ShowRatePanel()
    {
        if (Time.time >= timeToWait)
        {
            if (StatsManager.GetStat("RateAppDisabled") == 0)
            {
                if (!firstAppSession)
                {
                    int sessionsPassed = StatsManager.GetStat("NumberOfSessions") - initialSessionCount;
                    bool didSetRecord = StatsManager.GetStat("Highscore") > initialHighscore;
                    bool openedChests = StatsManager.GetStat("Chests") > initialChests;

                    int randomChance = UnityEngine.Random.Range(1, 100);

                    if (sessionsPassed > 3 && sessionsPassed < 20)
                    {
                        if (didSetRecord || HadGoodRun || openedChests)
                        {
                            GameStateManager.Instance.SwitchState(new RateAppState());
                            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("ui:rateapp:impression");
                            Reset();
                        }
                    }
                }
            }
        }
    }

    public void DontBotherAgain(bool val)
    {
        if (val == true)
        {
            StatsManager.SetStat("RateAppDisabled", 1, false);
        }
        else
        {
            StatsManager.SetStat("RateAppDisabled", 0, false);
        }
    }

    public void RateButtonClicked()
    {
        StatsManager.SetStat("RateAppDisabled", 1, false);

        GameStateManager.Instance.SwitchState(new MainMenuState());
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("ui:rateapp:success");

        StartCoroutine(OpenLinkCoroutine(openUrlDelay));
    }

    public void Reset()
    {
        timeToWait += 2 * timeToWait + Time.time;
        initialSessionCount = StatsManager.GetStat("NumberOfSessions");
        initialHighscore = StatsManager.GetStat("Highscore");
    }

    IEnumerator OpenLinkCoroutine(float delay)
    {
        yield return new WaitForSeconds(delay);

        #if UNITY_ANDROID
        Application.OpenURL(ANDROID_URL + ANDROID_APP_ID);
        #elif UNITY_IPHONE
        Application.OpenURL(IOS_URL + IOS_APP_ID);
        #endif
    }
}
