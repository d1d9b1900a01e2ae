using System.Reflection;
using IxvirenRun;

/// <summary>
/// Gives the id under which the platform's game service knows an achievement. Play Games ids are the
/// generated GPGSIds constants named "achievement_" plus the game's id in lower case; an achievement
/// with no such constant, and every one on Game Center, keeps the game's own id.
/// </summary>
public class AchievementIDsMap
{
    private const string GPGS_PREFIX = "achievement_";
    private static AchievementIDsMap instance;

    public static AchievementIDsMap Instance
    {
        get
        {
            if (instance == null)
                instance = new AchievementIDsMap();
            return instance;
        }
    }

    public string GetPlatformSpecificAchievementID(string achievementID)
    {
#if UNITY_IOS
        return achievementID;
#else
        FieldInfo id = typeof(GPGSIds).GetField(GPGS_PREFIX + achievementID.ToLowerInvariant());
        return id != null ? (string)id.GetValue(null) : achievementID;
#endif
    }
}
