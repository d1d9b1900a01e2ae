using UnityEngine;

/// <summary>
/// Entry point to the social services: Facebook and the platform's game service (Play Games, or Game
/// Center on iOS). It starts the platform service, pushes the best score to both and passes
/// achievement calls on.
/// </summary>
public class SocialManager : MonoBehaviour
{
    private static SocialManager instance;
    public FacebookManager facebookManager;
    public SocialNetwork socialNetwork;

    public static SocialManager Instance { get { return instance; } }

    void Awake()
    {
        instance = this;
        // The platform's service is added here when the scene gives none.
        if (socialNetwork == null)
        {
#if UNITY_IOS
            socialNetwork = gameObject.AddComponent<GameCenterSingleton>();
#else
            socialNetwork = gameObject.AddComponent<GooglePlayServicesManager>();
#endif
        }
    }

    void Start()
    {
        facebookManager.ReadyToSyncScore += SyncScore;
        socialNetwork.ReadyToSyncScore += SyncScore;
        socialNetwork.Initialize();
    }

    /// <summary>
    /// A service reports the best score it holds for the player; a better local one is pushed.
    /// </summary>
    private void SyncScore(int serviceScore)
    {
        if (StatsManager.GetStat(StatsManager.HIGHSCORE) > serviceScore)
            PushHighscore();
    }

    /// <summary>
    /// Each service submits only when it is signed in and the score beats the one it holds.
    /// </summary>
    public void PushHighscore()
    {
        int highscore = StatsManager.GetStat(StatsManager.HIGHSCORE);
        facebookManager.PushScore(highscore);
        socialNetwork.PushScore(highscore, socialNetwork.GetLeaderboardID());
    }

    public void ReportAchievementProgress(string achievementID, float progress)
    {
        socialNetwork.ReportAchievementProgress(achievementID, progress);
    }

    public void ResetAchievements()
    {
        socialNetwork.ResetAchievements();
    }
}
