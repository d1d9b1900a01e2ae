/*
 * Keeps every game stat as an obscured integer in one static dictionary keyed by name. Each
 * defined stat has a twin with the "-SESSION" suffix for the current run, and shop items add
 * "-PURCHASED" entries. Awake loads definitions from the "stats" repository and reads persistent
 * values from ObscuredPrefs, while IncStat and SetStat change values and raise StatModified for
 * observers. SaveStats writes persistent entries back to ObscuredPrefs and hands the whole
 * dictionary to the cloud save service; it runs on quit, pause, scene load and after a cloud save
 * is applied. Tracked stats are reported to GameAnalytics per run and per app session.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using GameAnalyticsSDK;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Beebyte.Obfuscator.Skip]
public class StatsManager : MonoBehaviour
{
    public string encryptionKey = string.Empty;

    /// <summary>
    /// Suffix for the per-run twin that LoadStats creates for each defined stat, so "Jumps" gets
    /// "Jumps-SESSION", starting at 0.
    /// </summary>
    public const string SESSION_STAT = "-SESSION";
    /// <summary>
    /// Suffix for shop ownership entries added by LoadStatsFromShopItems; these entries have no
    /// session twin.
    /// </summary>
    public const string PURCHASED_STAT = "-PURCHASED";

    public const string CURRENT_SKIN = "CurrentSkin";
    public const string CURRENT_WEAPON = "CurrentWeapon";
    public const string SOULGEMS_GATHERED = "GatheredSoulgems";
    public const string LAST_TIME_CLICKED_PROMO = "LastClickedPromo";
    public const string CURRENT_HERO = "CurrentHero";
    public const string HIGHSCORE = "Highscore";
    public const string SCORE = "Score";
    public const string TRAVEL_DISTANCE = "TravelDistance";
    public const string DAILY_STREAK_PROGRESSION = "DailyStreakProgression";
    public const string PLAYER_LEVEL = "PlayerLevel";
    public const string LAST_DAILY_COMPLETE_DAY = "LastDailyCompleteDay";
    public const string LAST_FREE_SKIP_USED_DAY = "LastFreeSkipUsedDay";
    public const string SCORE_MULTIPLIER = "ScoreMultiplier";
    public const string MISSIONS_SKIPPED = "MissionsSkipped";
    public const string TIME_SPENT_RUNNING = "TimeSpentRunning";
    public const string USE_LOCAL_TIME = "UseLocalTime";
    public const string SOULGEM_MULTIPLIER = "SoulgemMultiplier";
    public const string AD_REMOVAL = "AdRemoval";
    public const string GIFTED_POTIONS = "GiftedPotions";
    public const string SHOW_TEST_BUTTON = "ShowTestButton";
    public const string WINTER_TOKEN = "WE_WinterToken";

    public const string SOULGEMS = "Soulgems";
    public const string RUNES = "Runes";
    public const string CHESTS = "Chests";
    public const string SILVERCHESTS = "SilverChests";
    public const string GOLDCHESTS = "GoldChests";
    public const string POTIONS = "Potions";
    public const string POTIONS_PURCHASED = "PotionsPurchased";
    public const string POTIONS_USED = "PotionsUsed";
    public const string WINGS = "Wings";
    public const string MAGNETS = "Magnets";
    public const string GEM_MULTIPLIERS = "GemMultipliers";

    public const string ENEMIES_EXPLODING_KILLED = "EnemiesExplodingKilled";
    public const string ENEMIES_KILLED = "EnemiesKilled";
    public const string ENEMIES_MISSED = "EnemiesMissed";
    public const string SIDE_HITS = "SideHits";
    public const string SECRET_SPOTS = "SecretSpots";
    public const string PROJECTILE_BLOCKS = "ProjectileBlocks";

    public const string COMBO_DOUBLE = "ComboDouble";
    public const string COMBO_TRIPLE = "ComboTriple";
    public const string COMBO_ULTRA = "ComboUltra";
    public const string COMBO_SPREE = "ComboSpree";
    public const string EXPERIENCE_POINTS = "ExperiencePoints";

    public const string JUMPS = "Jumps";
    public const string WEAPON_SWINGS = "WeaponSwings";


    public const string SWIPES_RIGHT = "RightSwipes";
    public const string SWIPES_LEFT = "LeftSwipes";

    public const string TRAPS_TRIGGERED = "TrapsTriggered";
    public const string MAGNETIZED_SOULGEMS = "MagnetizedSoulgems";
    public const string DEATHS = "Deaths";
    public const string BERSERKS = "Berserks";
    public const string REVIVES = "Revives";
    public const string POWERUPS_COLLECTED = "PowerupsCollected";
    public const string SOULGEMS_COLLECTED = "SoulgemsCollected";
    public const string RUNES_COLLETED = "RunesCollected";
    public const string SOULGEMS_PILLAGED = "SoulgemsPillaged";
    public const string SILVERCHESTS_COLLECTED = "SilverChestsCollected";
    public const string GOLDCHESTS_COLLECTED = "GoldChestsCollected";

    public const string MAX_GAME_SPEED = "MaxGameSpeed";
    public const string SPEED_INCREASE_RATE = "SpeedIncreaseRate";
    public const string DIFFICULTY_SCALING_STAT = "DifficultyScalingStat";
    public const string RATE_APP_DISABLED = "RateAppDisabled";
    public const string RATE_APP_RUNS_SINCE_LAST_SHOWED = "RateAppRunsSinceLastShowed";
    public const string VOLUME_MUSIC = "MusicVolume";
    public const string VOLUME_EFFECTS = "EffectsVolume";
    public const string AUDIO_ON_OFF = "AudioOnOff";
    public const string DAILY_BUYBACK_VALUE = "DailyBuybackPrice";
    public const string DAILY_DISTANCE_TARGET = "DailyDistanceTarget";
    public const string DAILY_MISSION_BONUS_DISTANCE = "DailyMissionBonusDistance";
    public const string DAILY_MISSION_DONE = "DailyMissionDone";
    public const string DAILY_CHECKPOINTS_REACHED = "DailyCheckpointsReached";
    public const string FORTCOUNT = "FortCount";
    public const string NUMBER_OF_SESSIONS = "NumberOfSessions";
    public const string UNLOCKED_WEAPONS = "UnlockedWeapons";
    public const string UNLOCKED_SKINS = "UnlockedSkins";
    public const string UNLOCKED_EPIC_WEAPONS = "UnlockedEpicWeapons";
    public const string UNLOCKED_EPIC_SKINS = "UnlockedEpicSkins";
    public const string BORED_TRIGGER_TIME = "BoredTriggerTime";
    public const string TUTORIAL_DONE = "TutorialDone";
    public const string BATTLECRY_TRIGGER_MIN = "BattlecryTriggerMin";
    public const string BATTLECRY_TRIGGER_MAX = "BattlecryTriggerMax";
    public const string INCOMING_TRIGGER_MIN = "IncomingTriggerMin";
    public const string INCOMING_TRIGGER_MAX = "IncomingTriggerMax";
    public const string LOCAL_NOTIFICATIONS_ENABLED = "LocalNotificationsEnabled";
    public const string HAPTIC_FEEDBACK_ENABLED = "HapticFeedbackEnabled";
    public const string PER_KILL_SCORE = "PerKillScore";
    public const string PER_DISTANCE_UNIT_SCORE = "PerDistanceUnitScore";
    public const string PER_SOULGEM_SCORE = "PerSoulgemScore";
    public const string LIKED_JALRONIA = "Liked_Jalronia";
    public const string LIKED_SELDETRA = "Liked_SeldeTra";
    public const string LIKED_JALVANIA = "Liked_JalvaNia";
    public const string LIKED_JALRONIA_BUT_NOT_YET_REWARDED = "Liked_Jalronia_but_not_yet_rewarded";
    public const string LIKED_SELDETRA_BUT_NOT_YET_REWARDED = "Liked_SeldeTra_but_not_yet_rewarded";
    public const string LIKED_JALVANIA_BUT_NOT_YET_REWARDED = "Liked_JalvaNia_but_not_yet_rewarded";
    public const string POTION_LEVEL = "PotionLevel";
    public const string MAGNET_LEVEL = "MagnetLevel";
    public const string WINGS_LEVEL = "WingsLevel";
    public const string GEMS_MULTIPLIER_LEVEL = "GemsMultiplierLevel";
    public const string SKIP_MISSION_BASE_COST = "BaseSkipMissionCost";
    public const string REVIVE_COST = "ReviveCost";
    public const string REVIVE_CAP = "ReviveCap";
    
    public const string VIDEO_REVIVES = "VideoRevives";
    public const string ADS_COOLDOWN_DURATION = "ads_AdCooldownDuration";
    public const string MAX_ADS_PER_COOLDOWN = "ads_MaxAdsPerCooldown";
    public const string ADS_WATCHED_THIS_SESSIONS = "ads_AdsWatchedThisSession";
    public const string ADS_CHARTBOOST_FREQUENCY = "ads_ChartboostFrequency";

    public const string AC_ = "AC_";
    public const string AC_UNLOCKED_EPIC_WEAPONS = "AC_UnlockedEpicWeapons";
    public const string AC_UNLOCKED_EPIC_SKINS = "AC_UnlockedEpicSkins";
    public const string AC_UNLOCKED_SKINS = "AC_UnlockedSkins";
    public const string AC_UNLOCKED_WEAPONS = "AC_UnlockedWeapons";
    public const string AC_GOLDCHESTS = "AC_GoldChests";
    public const string AC_POTIONS_USED = "AC_PotionsUsed";
    public const string AC_WINGS_LEVEL = "AC_WingsLevel";
    public const string AC_MAGNET_LEVEL = "AC_MagnetLevel";
    public const string AC_GEMS_MULTIPLIER_LEVEL = "AC_GemsMultiplierLevel";
    public const string AC_TRAVEL_DISTANCE = "AC_TravelDistance";
    public const string AC_JUMPS = "AC_Jumps";
    public const string AC_WINGS = "AC_Wings";
    public const string AC_POWERUPS_COLLECTED = "AC_PowerupsCollected";
    public const string AC_SILVERCHESTS_COLLECTED = "AC_SilverChestsCollected";
    public const string AC_TRAPS_TRIGGERED = "AC_TrapsTriggered";
    public const string AC_ENEMIES_EXPLODING_KILLED = "AC_EnemiesExplodingKilled";
    public const string AC_COMBO_SPREE = "AC_ComboSpree";
    public const string AC_PROJECTILE_BLOCKS = "AC_ProjectileBlocks";
    public const string AC_REVIVES = "AC_Revives";
    public const string AC_ENEMIES_KILLED = "AC_EnemiesKilled";
    public const string AC_DAILY_CHECKPOINTS_REACHED = "AC_DailyCheckpointsReached";
    public const string AC_DAILY_STREAK_PROGRESSION = "AC_DailyStreakProgression";
    public const string AC_BERSERKS = "AC_Berserks";
    public const string AC_SOULGEMS_PILLAGED = "AC_SoulgemsPillaged";
    public const string AC_ASTRID_UNLOCKED = "AC_AstridUnlocked";
    public const string AC_BJORN_UNLOCKED = "AC_BjornUnlocked";
    public const string AC_SHAMAN_UNLOCKED = "AC_ShamanUnlocked";
    public const string AC_FREJA_UNLOCKED = "AC_FrejaUnlocked";
    public const string AC_DEATHS = "AC_Deaths";
    public const string AC_SOULGEMS = "AC_Soulgems";
    public const string AC_MISSIONS_SKIPPED = "AC_MissionsSkipped";
    public const string AC_SOULGEMS_HOARDER = "AC_Soulgems_Hoarder";
    

    public const string WE_EVENT_ACTIVATED = "WE_EventActivated";

    public const string THORQUE_UNLOCKED = "ThorqueUnlocked";
    public const string THORQUE_HASH = "-490005759";

    public const string SPECIAL_DAILY_ACQUIRED = "SpecialDailyAcquired";

    /// <summary>
    /// ObscuredInt keeps values obscured in memory; LoadStats and ResetAllStats replace the whole
    /// dictionary rather than clearing it.
    /// </summary>
    private static Dictionary<string, ObscuredInt> stats = new Dictionary<string, ObscuredInt>();
    /// <summary>
    /// Names that SaveStats writes to ObscuredPrefs: stats flagged isPersistent plus the -PURCHASED
    /// entries.
    /// </summary>
    private static List<string> persistentStats = new List<string>();
    /// <summary>
    /// Session twin keys that ResetSessionStats zeroes at the start of a run.
    /// </summary>
    private static List<string> sessionStats = new List<string>();
    /// <summary>
    /// Analytics definitions from the "trackedStats" repository, filtered by tracking type when run
    /// and app-session events are sent.
    /// </summary>
    private static List<TrackedStat> trackedStats = new List<TrackedStat>();

    /// <summary>
    /// Created in Awake; SaveStats and every static cloud method dereference it, so they assume
    /// Awake has already run.
    /// </summary>
    private static ICloudStatsSaveService cloudSaveService;

    /// <summary>
    /// Set by the ObscuredPrefs alteration callback; cleared only in Awake and ResetEverything.
    /// </summary>
    public static bool SaveCorrupted { get; private set; }

    /// <summary>
    /// Order matters here. The crypto key is set and the tamper handler attached before LoadStats
    /// reads ObscuredPrefs.
    /// </summary>
    void Awake()
    {
        SaveCorrupted = false;
        ObscuredPrefs.SetNewCryptoKey(encryptionKey);

        Repository<string> syncedStatRepository = new Repository<string>(persistentStats.ToArray());
        syncedStatRepository.LoadItemsFromFile("syncedStats", AssetBundleManager.Instance.fileType, RepositoryTypes.SerializationType.Binary);

        // The Google Play service reports a loaded save through OnLoadedSave, which applies it
        // with LoadData, the same path LoadSaveGame uses.
        cloudSaveService = new CloudSaveGooglePlay();
        ((CloudSaveGooglePlay)cloudSaveService).OnLoadedSave += LoadData;

        ObscuredPrefs.onAlterationDetected += CheatDetected;
        LoadStats();

        //Initialized along with the shop
        ShopManager.onLoadedItems += LoadStatsFromShopItems;

        // Affects ObscuredPrefs reads made after this point, not the LoadStats call above.
        ObscuredPrefs.readForeignSaves = true;

        // Called here only for its logging of each cloud save's device name; the returned list is
        // discarded.
        GetSaveGames();
    }

    public static void CheatDetected()
    {
        SaveCorrupted = true;
    }

    public static void ResetEverything()
    {
        SaveCorrupted = false;
        // Prefs are deleted first so that LoadStats, inside ResetAllStats, finds no saved keys and
        // falls back to each stat's default.
        ObscuredPrefs.DeleteAll();

        ResetAllStats();

        // The stat reset above dropped the -PURCHASED entries, which come back only through the
        // shop's onLoadedItems event.
        ShopManager.Instance.LoadItems();
        SocialManager.Instance.ResetAchievements();
        ChallengeManager.Instance.Initialize();
        InitialExperienceManager.Instance.ResetInitialExperience();
        // HACK: Reset OnRestart chests and powerups npc
        InstanceManager.Instance.DestroyInstantiatedProps();
        // HACK: Reset the heroine
        ChunkManager.Instance.Reset();

        // Clears Unity's cached asset bundles before returning to the main menu.
        Caching.CleanCache();
        GameStateManager.Instance.SwitchState(new MainMenuState());
    }

    private static void LoadStats()
    {
        stats = new Dictionary<string, ObscuredInt>();

        Repository<Stat> statRepository = new Repository<Stat>();
        statRepository.LoadItemsFromFile("stats", AssetBundleManager.Instance.fileType, RepositoryTypes.SerializationType.Binary);

        foreach (Stat stat in statRepository.GetItems())
        {
            // Effective default: altDefault wins when nonzero. With defaultStat 5, altDefault 0
            // gives 5 and altDefault 3 gives 3, so altDefault can never force a zero.
            int defaultStat = stat.defaultStat;
            if (stat.altDefault != 0)
            {
                defaultStat = stat.altDefault;
            }

            // Stats
            stats.Add(stat.name, defaultStat);
            // Every stat gets a session twin starting at 0, persistent or not; a name repeated in
            // the repository makes Add throw ArgumentException.
            stats.Add(stat.name + SESSION_STAT, 0);

            sessionStats.Add(stat.name + SESSION_STAT);
            if (stat.isPersistent)
            {
                persistentStats.Add(stat.name);
                // Persistent stats take their saved value, falling back to the effective default
                // when the key is absent.
                stats[stat.name] = ObscuredPrefs.GetInt(stat.name, defaultStat);
            }
        }

        Repository<TrackedStat> trackedStatRepository = new Repository<TrackedStat>();
        trackedStatRepository.LoadItemsFromFile("trackedStats", AssetBundleManager.Instance.fileType, RepositoryTypes.SerializationType.Binary);
        // The tracked list is replaced wholesale on each load.
        trackedStats = new List<TrackedStat>(trackedStatRepository.GetItems());
    }

    private static void LoadStatsFromShopItems(string[] newStats)
    {
        // Shop item stats
        for (int i = 0; i < newStats.Length; i++)
        {
            // An item id "Axe" becomes "Axe-PURCHASED", read from ObscuredPrefs with 0 as default;
            // the ContainsKey check lets the event fire repeatedly without adding a key twice.
            string purchasedStat = newStats[i] + PURCHASED_STAT;
            if (!stats.ContainsKey(purchasedStat))
            {
                stats.Add(purchasedStat, ObscuredPrefs.GetInt(purchasedStat, 0));
                persistentStats.Add(purchasedStat);
            }
        }
    }

    public static void ResetAllStats()
    {
        stats = new Dictionary<string, ObscuredInt>();
        // Rebuilds the dictionary from definitions: persistent stats are re-read from
        // ObscuredPrefs, and -PURCHASED entries are absent until LoadStatsFromShopItems runs
        // again.
        LoadStats();
    }

    public static void ResetCloudData()
    {
        cloudSaveService.DeleteFiles();
    }

    public static void StartCloudSync()
    {
        cloudSaveService.StartSyncing();
    }

    public static void StopCloudSync()
    {
        cloudSaveService.StopSyncing();
    }

    public static void SaveStats()
    {
        for (int i = 0; i < persistentStats.Count; i++)
        {
            // Only names in persistentStats go to ObscuredPrefs, each read from the dictionary by
            // key.
            ObscuredPrefs.SetInt(persistentStats[i], stats[persistentStats[i]]);
        }
        // The cloud copy receives the whole dictionary, including session twins and non-persistent
        // stats.
        cloudSaveService.SaveToFile(stats);
    }

    /// <summary>
    /// Reports AppSession tracked stats as "appsession:&lt;eventName&gt;" design events carrying
    /// the session twin's value, only for stats whose base value is above zero.
    /// </summary>
    private void SubmitAppSessionStats()
    {
        for (int i = 0; i < trackedStats.Count; i++)
        {
            if (trackedStats[i].trackingType == TrackedStat.TrackingType.AppSession)
            {
                if (GetStat(trackedStats[i].statName) > 0)
                {
                    //Submit data
                    GameAnalytics.NewDesignEvent(string.Format("appsession:{0}", trackedStats[i].eventName), GetStat(trackedStats[i].statName + SESSION_STAT));
                }
            }
        }
    }

    void OnApplicationQuit()
    {
        // Runs before the submit and save, so anything it changes is part of what gets reported
        // and stored.
        ChallengeManager.Instance.GiveRewardIfDailyDoneThisRun();
        SubmitAppSessionStats();
        SaveStats();
    }

    void OnLevelWasLoaded(int level)
    {
        // Each scene load reports app-session stats and saves.
        SubmitAppSessionStats();
        SaveStats();
    }

    void OnApplicationPause()
    {
        // Saving on pause covers mobile apps that are killed in the background without reaching
        // OnApplicationQuit.
        SaveStats();
    }

    private static void CommitStat(string statId)
    {
        // Writes one stat to ObscuredPrefs without touching the cloud copy; an unknown id throws
        // KeyNotFoundException.
        ObscuredPrefs.SetInt(statId, stats[statId]);
    }

    public static bool HasStat(string statId)
    {
        // Lets callers check a name before GetStat, which throws on unknown ids.
        return stats.ContainsKey(statId);
    }

    public static void IncStat(string statId, int value, bool includeSessionStat = true)
    {
        if (stats.ContainsKey(statId))
        {
            // Worked case: with Jumps 10 and Jumps-SESSION 3, IncStat("Jumps", 2) leaves 12 and 5
            // and notifies observers twice, first with "Jumps", then with "Jumps-SESSION".
            stats[statId] += value;
            if (StatModified != null)
            {
                StatModified.Invoke(statId);
            }
            if (includeSessionStat)
            {
                // A stat without a twin, such as a -PURCHASED entry, throws KeyNotFoundException
                // here when includeSessionStat stays true, after its base value has already
                // changed and observers were notified.
                stats[statId + SESSION_STAT] += value;
                if (StatModified != null)
                {
                    StatModified.Invoke(statId + SESSION_STAT);
                }
            }
        }
        else
        {
            // Unknown ids are only logged: no value changes and no event fires.
            Debug.Log("Could not find stat:" + statId);
        }
    }

    /// <summary>
    /// Unlike IncStat, the session twin is left alone unless asked; when included it receives the
    /// same absolute value, not a delta.
    /// </summary>
    public static void SetStat(string statId, int value, bool includeSessionStat = false)
    {
        if (stats.ContainsKey(statId))
        {
            stats[statId] = value;
            if (StatModified != null)
            {
                StatModified.Invoke(statId);
            }
            if (includeSessionStat)
            {
                stats[statId + SESSION_STAT] = value;
                if (StatModified != null)
                {
                    StatModified.Invoke(statId + SESSION_STAT);
                }
            }
        }
        else
        {
            Debug.Log("Could not find stat:" + statId);
        }
    }

    /// <summary>
    /// Sends "runsession:&lt;eventName&gt;" events for RunSession stats with a positive session
    /// value. Call it before ResetSessionStats, because afterwards every session twin is 0 and
    /// nothing passes the check.
    /// </summary>
    public static void SendRunSessionData()
    {
        for (int i = 0; i < trackedStats.Count; i++)
        {
            if (trackedStats[i].trackingType == TrackedStat.TrackingType.RunSession)
            {
                if (GetStat(trackedStats[i].statName + SESSION_STAT) > 0)
                {
                    //Submit data
                    GameAnalytics.NewDesignEvent(string.Format("runsession:{0}", trackedStats[i].eventName), GetStat(trackedStats[i].statName + SESSION_STAT));
                }
            }
        }
    }


    public static void ResetSessionStats()
    {
        for (int i = 0; i < sessionStats.Count; i++)
        {
            // Goes through SetStat, so observers are notified once per session key.
            SetStat(sessionStats[i], 0, false);
        }

        // Besides the twins, the revive cost returns to 1, and Score and the weapon swing counter
        // are zeroed together with their session twins.
        SetStat(REVIVE_COST, 1, false);
        SetStat(StatsManager.SCORE, 0, true);

        SetStat(StatsManager.SOULGEMS + SESSION_STAT, 0, true);
        SetStat(StatsManager.WEAPON_SWINGS, 0, true);
    }

    public static int GetStat(string statId)
    {
        if (!stats.ContainsKey(statId))
        {
            // An unknown id is logged, then the dictionary indexer throws KeyNotFoundException;
            // HasStat avoids this.
            Debug.Log("There is no stat with name: " + statId);
        }
        return stats[statId];
    }

    /// <summary>
    /// Raised by IncStat and SetStat with the changed key, which may be a session twin such as
    /// "Score-SESSION".
    /// </summary>
    public static event StatEventHandler StatModified;
    public delegate void StatEventHandler(string id);

    /// <summary>
    /// The static event keeps each handler subscribed until it is unregistered, even after the
    /// handler's object is destroyed.
    /// </summary>
    public static void RegisterStatObserver(StatEventHandler handler)
    {
        StatModified += handler;
    }

    public static void UnregisterStatObserver(StatEventHandler handler)
    {
        StatModified -= handler;
    }

    public static void ResolveCloudChanges()
    {
    }

    public static List<string> GetSaveGames()
    {
        // With no cloud file list yet, an empty list is returned instead of throwing.
        if (cloudSaveService.FileNames == null)
        {
            return new List<string>();
        }

        // Order follows FileNames, so an index into the returned list is the index LoadSaveGame
        // and GetSaveGameDetails expect, as long as the file list doesn't change between calls.
        var fileNames = cloudSaveService.FileNames.ToList();

        List<string> deviceNames = new List<string>();
        Debug.Log("Save games: ");
        foreach (var saveName in fileNames)
        {
            deviceNames.Add(cloudSaveService.GetDeviceName(saveName));
            Debug.Log(cloudSaveService.GetDeviceName(saveName));
        }
        return deviceNames;
    }

    public static List<DateTime> GetSaveGameDates()
    {
        if (cloudSaveService.FileNames == null)
        {
            return new List<DateTime>();
        }

        var fileNames = cloudSaveService.FileNames.ToList();

        List<DateTime> saveDates = new List<DateTime>();
        Debug.Log("Save games: ");
        foreach (var saveName in fileNames)
        {
            // Dates line up by index with the device names from GetSaveGames.
            saveDates.Add(cloudSaveService.GetSaveGameDate(saveName));
            Debug.Log(cloudSaveService.GetDeviceName(saveName));
        }
        return saveDates;
    }

    public static void LoadSaveGame(int index)
    {
        // Unlike the listing methods, this has no null guard on FileNames, and an index outside
        // the list throws before LoadData's own error handling is reached.
        var data = cloudSaveService.LoadFromFile(cloudSaveService.FileNames.ToList()[index]);
        LoadData(data);
    }

    private static void LoadData(Dictionary<string, ObscuredInt> data)
    {
        try
        {
            // Detached while stats and prefs are rewritten, so applying the save doesn't raise the
            // corrupted flag; it is reattached on the success path below.
            ObscuredPrefs.onAlterationDetected -= CheatDetected;
            if (data == null)
            {
                // A null save is routed to the catch block so the player sees the failure message.
                throw new NullReferenceException();
            }

            foreach (string key in data.Keys)
            {
                // Merges rather than replaces: keys missing from the save keep their current
                // values, and keys present only in the save are added.
                stats[key] = data[key];
            }
            // Cleanup old challenges from before
            var challengeTasks = ChallengeManager.Instance.currentChallenges.SelectMany(x => x.tasks);
            foreach (var task in challengeTasks)
            {
                // Deleted before SaveStats and ChallengeManager.Initialize run, so the
                // reinitialized challenges can't read the old task keys.
                ObscuredPrefs.DeleteKey(task.id);
            }

            // Persists the merged values before the other managers are reinitialized.
            SaveStats();
            ChallengeManager.Instance.Initialize();
            PromotionManager.Instance.LoadPromotions();
            if (GetStat(StatsManager.TUTORIAL_DONE) == 0)
            {
                InitialExperienceManager.Instance.SkipTutorial();
            }

            ObscuredPrefs.onAlterationDetected += CheatDetected;
            if (UIShopManager.Instance != null)
                UIShopManager.Instance.RefreshShopItems();

            // Runs after the merge, so it overrides whatever hero the save held, and observers are
            // notified.
            SetStat(CURRENT_HERO, -1466385771, false); //Reset current hero

            RewardManager.Instance.RemoveUnlockedCharactersTokens();

            UIUtil.SetPanelActive("GenericLoading", false);
            UIUtil.ShowMessageBox(Localization.Get("SUCCESS_KEY"), Localization.Get("SAVE_LOADED_SUCCESS"), MessageBox.MessageBoxButton.okButton);
        }
        catch (Exception e)
        {
            // Any failure logs the exception and shows the failure box; values merged before the
            // throw stay in place.
            Debug.Log(e.ToString());
            UIUtil.SetPanelActive("GenericLoading", false);
            UIUtil.ShowMessageBox(Localization.Get("OUPS_KEY"), Localization.Get("SAVE_LOADED_FAIL"), MessageBox.MessageBoxButton.okButton);
        }
    }

    public static Dictionary<string, string> GetSaveGameDetails(int index)
    {
        // Hero unlock flags are requested by literal names.
        var keysToGet = new List<string>() 
        {
            PLAYER_LEVEL,
            SOULGEMS,
            RUNES,
            "AstridUnlocked",
            "BjornUnlocked",
            "ShamanUnlocked",
            "FrejaUnlocked"
        };

        // Both the index and the FileNames ordering match GetSaveGames.
        var details = cloudSaveService.GetDetails(cloudSaveService.FileNames.ToList()[index], keysToGet);

        var dic = new Dictionary<string, string>();
        for (int i = 0; i < details.Count; i++)
        {
            // If the service returns a key twice, the first value is kept.
            if (!dic.ContainsKey(details[i].Key))
            {
                dic.Add(details[i].Key, details[i].Value);
            }
        }
        return dic;
    }

    public static CloudSyncStatus GetCloudSyncState()
    {
        return cloudSaveService.Status;
    }

    public static void SubscribeToCloudStateChanged(Action callback)
    {
        // Attaches the callback to the service's event, which requires the service Awake creates.
        cloudSaveService.StatusChanged += callback;
    }

    public static void UnsubscribeToCloudStateChanged(Action callback)
    {
        cloudSaveService.StatusChanged -= callback;
    }
}
