/*
 * Tracks the player's level from the PlayerLevel and ExperiencePoints stats, using level records
 * loaded from XML for each level's experience requirement and mission pool. Awake loads the
 * records, selects the current one and then subscribes to stat changes. Each ExperiencePoints
 * change that reaches the requirement either raises the level or, at the cap, grants a chest
 * reward.
 */
using UnityEngine;
using System.Linq;
using GameAnalyticsSDK;

public class PlayerLevelManager : MonoBehaviour {
	
	public static PlayerLevelManager Instance { get; private set; }
	
	private const string MAX_LEVEL_REWARD_ID = "R_REWARD_MISSIONS";
	private const string MISSIONS_REWARD_ID = "R_REWARD7"; // The goldchest given from missions

	private Repository<PlayerLevel> levelRepo;
	private PlayerLevel currentLevel;
	private int goldchestAlreadyGiven;

	/// <summary>
	/// At the cap the selected record is the lvl -1 entry, so the level comes from MaxLevel instead
	/// of that record.
	/// </summary>
	public int PlayerLevel { get { return IsCapped ? MaxLevel : currentLevel.lvl; } }
	public int MaxLevel { get { return levelRepo.GetItems().Count(); } }
	/// <summary>
	/// Only an exact match counts: with 20 records, a stat of 20 is capped and a stat of 21 is not.
	/// </summary>
	public bool IsCapped { get { return StatsManager.GetStat("PlayerLevel") == MaxLevel; } }
	public string MissionPool { get { return currentLevel.pool; } }

	void Awake()
	{		
		Instance = this;
		levelRepo = new Repository<PlayerLevel>();
		levelRepo.LoadItemsFromFile("levels", AssetBundleManager.Instance.fileType, RepositoryTypes.SerializationType.XML);
		RefreshCurrentLevel();
		StatsManager.StatModified += CheckExperience;
		
		// GetInt returns 0 for a missing key, so a first run counts the chest as not yet given.
		goldchestAlreadyGiven = PlayerPrefs.GetInt("GoldchestAlreadyGiven");
	}
	
	public void RefreshCurrentLevel()
	{
		if(!IsCapped)
            currentLevel = levelRepo.GetItems().Where( x => x.lvl == StatsManager.GetStat("PlayerLevel")).FirstOrDefault();
		else
            currentLevel = levelRepo.GetItems().Where(x => x.lvl == -1).FirstOrDefault();
	}
	
	private void CheckExperience(string statId)
	{
		if (statId != "ExperiencePoints")	return;

        if (StatsManager.GetStat("ExperiencePoints") >= currentLevel.expRequirement)
        {
            // The SetStat and IncStat calls below raise StatModified again, so unsubscribing here
            // prevents re-entry until the handler is added back at the end.
            StatsManager.StatModified -= CheckExperience;

            if (PlayerLevel == MaxLevel)
            {
                // The remainder is kept: with a requirement of 100, 250 points leave 50 and still
                // give only one reward.
                StatsManager.SetStat("ExperiencePoints", StatsManager.GetStat("ExperiencePoints") % currentLevel.expRequirement);
                
                // The first time at the cap gives MAX_LEVEL_REWARD_ID and stores the flag; later
                // times give the missions chest.
                if(goldchestAlreadyGiven == 0)
                {
                    DataForMissionsPanel.Instance.ShowReward(MAX_LEVEL_REWARD_ID);
                    goldchestAlreadyGiven = 1;
                    PlayerPrefs.SetInt("GoldchestAlreadyGiven", 1);
                }
                else
                {
                    DataForMissionsPanel.Instance.ShowReward(MISSIONS_REWARD_ID);
                    GameAnalytics.NewDesignEvent("level:goldchest");
                }
            }
            else
            {
                StatsManager.SetStat("ExperiencePoints", StatsManager.GetStat("ExperiencePoints") % currentLevel.expRequirement);

                StatsManager.IncStat("PlayerLevel", 1);
                StatsManager.IncStat("ScoreMultiplier", 1);
                GameAnalytics.NewDesignEvent("level:levelup" ,StatsManager.GetStat("PlayerLevel"));

                // This re-selects the record, so the next check uses the new level's requirement.
                RefreshCurrentLevel();
            }

			StatsManager.StatModified += CheckExperience;
		}
	}
	
	public int NextLevelExperienceRequirement
	{
		// Refreshing first makes the value follow the PlayerLevel stat even when that stat was
		// changed elsewhere.
		get { RefreshCurrentLevel(); return currentLevel.expRequirement; }
	}
}
