using UnityEngine;
using GameAnalyticsSDK;
#if !UNITY_WP_8_1
#endif

public class AnalyticsInitializer : MonoBehaviour
{

    public Adjust adjustComponent;
    public string iOSToken;
    public string androidToken;

    void Awake()
    {
#if UNITY_IOS
        adjustComponent.appToken = iOSToken;
#else
        adjustComponent.appToken = androidToken;
#endif

        Adjust.appDidLaunch(
            adjustComponent.appToken,
            adjustComponent.environment,
            adjustComponent.logLevel,
            adjustComponent.eventBuffering);

        if (AppProtection.appIsCracked)
        {
            GameAnalytics.SetCustomDimension01("cracked");
        }
        else
        {
            GameAnalytics.SetCustomDimension01("not_cracked");
        }
    }
}
