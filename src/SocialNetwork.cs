using UnityEngine;
using System;
using Beebyte.Obfuscator;
using System.Collections.Generic;

//This script serves as base for specific social networks
[SkipAttribute]
public abstract class SocialNetwork : MonoBehaviour {
	
	/// <summary>
	/// Implementations raise this with the profiles loaded by RefreshLeaderboard.
	/// </summary>
	public abstract event Action<List<LeaderboardProfile>> OnLoadedScoresProfiles;
	public abstract event Action <string> OnTimedOut;
	public abstract event Action <string> OnError;
	/// <summary>
	/// Raised with an int value, while PushScore takes a long, so callers must convert between
	/// them.
	/// </summary>
	public abstract event Action<int> ReadyToSyncScore;
	public abstract event Action OnLoadedAchievements;

	/**
	 * Initializes the social SDK
	 * */
	public abstract void Initialize();


	/**
	 * Returns if the player is logged in to the social network
	 * */
	public abstract bool IsLoggedIn();
	
	/**
	 * Resets the achievements
	 * */
	public abstract void ResetAchievements();

	/**
	 * Returns if the requested achievement has been completed
	 * */
	public abstract bool IsAchievementComplete(string achievementID);

    /**
	 * Updates the contents of the leaderboard
	 * */
	public abstract void RefreshLeaderboard(bool friendsOnly);

    /**
	 * Loads the achievements
	 * */
	public abstract void LoadAchievements();

    /**
	 * Sync a score
	 * */
    public abstract void PushScore(long score,string leaderBoardID);

    /**
	 * Sends percentage of an achievement progress to a social network
	 * */
	public abstract bool ReportAchievementProgress(string achievementID, float progressCompleted);

	/**
	 * Returns the progress of an achievement
	 * */
	public abstract float GetAchievementProgress(string achievementID);

	/// <summary>
	/// Determines if the score is currently being synced to the social network
	/// </summary>
	/// <returns><c>true</c> if a score is being pushed; otherwise, <c>false</c>.</returns>
	public abstract bool IsPushingScore();

    /// <summary>
    /// Gets the leaderboard ID for the specific Social Network implementation
    /// </summary>
    /// <returns>The leaderboard ID.</returns>
    public abstract string GetLeaderboardID();

	/// <summary>
	/// Pairs with LoadAchievements and OnLoadedAchievements; achievement queries are meaningful
	/// only after this returns true.
	/// </summary>
	public abstract bool IsAchievementsLoadingFinished();
}
