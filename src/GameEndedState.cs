/*
 * Ends a run and readies the game for the next one. TransitionIn shows the dead panel,
 * unsubscribes the equipped weapon's perk, flags a good run, sends session time and revive
 * analytics, and saves chunk analytics and stats to disk. TransitionOut first raises
 * OnEndedSession, then sends the per-session stats to GameAnalytics, and only after that resets
 * session stats, difficulty, camera, heroes, props, chunks, movement and the character. The
 * analytics must run before ResetSessionStats, or they would report the reset values instead of
 * this run's figures.
 */
using UnityEngine;

public class GameEndedState : State
{
	public delegate void EndedSession();
	/// <summary>
	/// Static, so subscribers stay attached across every GameEndedState instance; it is raised once
	/// per exit from this state.
	/// </summary>
	public static event EndedSession OnEndedSession;
	
	public GameEndedState()
	{
	}

	public override void TransitionIn()
	{
		AudioManager.instance.StopTracks();
		AudioManager.instance.FadeInMainTheme( 2f );
		UIUtil.SetPanelActive("DeadPanel", true);
        CoinTrailSpawner.Instance.Reset();

        // GetComponent returns null when the weapon object has no WeaponPerk, which the check
        // below handles.
        WeaponPerk wp = WeaponManager.Instance.GetItemByHash( CharacterController.Instance.info.weaponHash ).transform.GetComponent<WeaponPerk>();
        if( wp != null )
        {
            wp.Unsubscribe();
        }

		// Strictly greater: a score equal to the target does not count as a good run.
		if( StatsManager.GetStat("Score") > StatsManager.GetStat("GoodRunTarget") )
		{
			RateAppManager.Instance.HadGoodRun = true;
		}
		
		// string.Format joins the parts into the key "TimeSpentRunning-SESSION", the per-session
		// counterpart of the stat.
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent( "runsession:time", StatsManager.GetStat(string.Format("{0}{1}", "TimeSpentRunning", "-SESSION")) );
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent( "runsession:revives:", StatsManager.GetStat(string.Format("{0}{1}", "Revives", "-SESSION")) );
        

        ChunkmapAnalytics.SaveDataToDisk();

        StatsManager.SaveStats();
	}

	public override void TransitionOut()
	{
		// The null check skips raising when no handler is subscribed.
		if (OnEndedSession != null)
		{
			OnEndedSession();
		}

		// Session stats are read here, before ResetSessionStats further down clears them.
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent( "runsession:distance", StatsManager.GetStat("TravelDistance-SESSION") );
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent( "runsession:score", StatsManager.GetStat("Score") );
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent( "runsession:scoremultiplier", StatsManager.GetStat("ScoreMultiplier") );
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent( "runsession:enemieskilled", StatsManager.GetStat("EnemiesKilled-SESSION") );
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent( "runsession:potionsused", StatsManager.GetStat("PotionsUsed-SESSION") );
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent( "runsession:collected:gemmultipliers", StatsManager.GetStat("GemMultipliers-SESSION") );
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent( "runsession:collected:magnets", StatsManager.GetStat("Magnets-SESSION") );
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent( "runsession:collected:potions", StatsManager.GetStat("Potions-SESSION") );
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent( "runsession:collected:runes", StatsManager.GetStat("Runes-SESSION") );
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent( "runsession:collected:soulgems", StatsManager.GetStat("Soulgems-SESSION") );
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent( "runsession:collected:wings", StatsManager.GetStat("Wings-SESSION") );
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent( "runsession:collected:silverchests", StatsManager.GetStat("SilverChests-SESSION") );
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent( "runsession:collected:goldchests", StatsManager.GetStat("GoldChests-SESSION") );

        DailyCheckpointManager.Instance.ResetCheckpointReachedThisSession();
		// Must follow all the analytics calls above, which read the "-SESSION" stats this clears.
		StatsManager.ResetSessionStats();
		DifficultyManager.Instance.ResetDifficulty();
        AudioManager.instance.StopCharacterLine();
        CameraMovement.instance.Reset(false);
        HeroManager.Instance.ParentToManagerAndHideAll();
        HeroSelection.Instance.ResetCurrentSlot();
        InstanceManager.Instance.DestroyInstantiatedProps();
        ForwardMovement.Instance.ResetTutorialProgression();
        ChunkManager.Instance.Reset();
        ForwardMovement.Instance.Reset();
        CharacterController.Instance.Reset();
        DailyCheckpointManager.Instance.SetCheckpointPlaced(false);
        UIUtil.SetPanelActive("DeadPanel", false);
	}
}
