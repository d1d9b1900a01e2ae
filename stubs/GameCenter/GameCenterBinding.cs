// Stand-in for the Prime31 Game Center plug-in (GameCenterBinding and its data types): no network is used; the local player is never signed in, so each call reports that.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class GameCenterBinding
{
	const string NotAuthenticated = "The local player is not authenticated";

	public static void authenticateLocalPlayer()
	{
		GameCenterManager.playerFailedToAuthenticate(NotAuthenticated);
	}

	public static bool isPlayerAuthenticated()
	{
		return false;
	}

	public static string playerIdentifier()
	{
		return null;
	}

	public static void reportScore(long score, string leaderboardId)
	{
		GameCenterManager.reportScoreFailed(NotAuthenticated);
	}

	public static void retrieveScores(bool friendsOnly, GameCenterLeaderboardTimeScope timeScope, int start, int end, string leaderboardId)
	{
		GameCenterManager.retrieveScoresFailed(NotAuthenticated);
	}

	public static void retrieveScoresForPlayerId(string playerId, string leaderboardId)
	{
		GameCenterManager.retrieveScoresForPlayerIdFailed(NotAuthenticated);
	}

	public static void loadPlayerData(string[] playerIds, bool loadPhotos, bool largePhotos)
	{
		// Reports success with only each id set; the plug-in also loads aliases and photos.
		GameCenterManager.playerDataLoaded(playerIds.Select(id => new GameCenterPlayer { playerId = id }).ToList());
	}

	public static void getAchievements()
	{
		GameCenterManager.loadAchievementsFailed(NotAuthenticated);
	}

	public static void reportAchievement(string identifier, float percentComplete)
	{
		GameCenterManager.reportAchievementFailed(NotAuthenticated);
	}

	public static void resetAchievements()
	{
		GameCenterManager.resetAchievementsFailed(NotAuthenticated);
	}

	public static void retrieveAchievementMetadata()
	{
		GameCenterManager.retrieveAchievementMetadataFailed(NotAuthenticated);
	}

	/// <summary>
	/// Empty: the plug-in opens the native Game Center achievements view here.
	/// </summary>
	public static void showAchievements()
	{
	}

	/// <summary>
	/// Empty: the plug-in shows the Game Center leaderboard view here.
	/// </summary>
	public static void showLeaderboardWithTimeScopeAndLeaderboard(GameCenterLeaderboardTimeScope timeScope, string leaderboardId)
	{
	}
}

public class GameCenterAchievement
{
	public string identifier;
	public float percentComplete;
	public bool completed;
}

public class GameCenterAchievementMetadata
{
}

public enum GameCenterLeaderboardTimeScope
{
	AllTime
}

public class GameCenterPlayer
{
	public string playerId;
	public bool hasProfilePhoto;
	public Texture2D profilePhoto;
}

public class GameCenterRetrieveScoresResult
{
	public List<GameCenterScore> scores;
}

public class GameCenterScore
{
	public string playerId;
	public string alias;
	public long value;
}
