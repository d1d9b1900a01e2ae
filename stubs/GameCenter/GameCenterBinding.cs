// Stand-in for the Prime31 Game Center plug-in (GameCenterBinding and its data types): no network is used; scores and achievements are kept in memory; each score or achievement sent is logged.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class GameCenterBinding
{
	const string NotAuthenticated = "The local player is not authenticated";
	static string player;
	static readonly Dictionary<string, string> aliases = new Dictionary<string, string>();
	static readonly Dictionary<string, Dictionary<string, long>> boards = new Dictionary<string, Dictionary<string, long>>();
	static readonly Dictionary<string, float> achievements = new Dictionary<string, float>();

	/// <summary>
	/// Test hook: signs a player in (a null id signs out).
	/// </summary>
	public static void SignInForTest(string playerId, string alias)
	{
		player = playerId;
		if (playerId != null)
			aliases[playerId] = alias;
	}

	public static void authenticateLocalPlayer()
	{
		if (player != null)
			GameCenterManager.playerAuthenticated();
		else
			GameCenterManager.playerFailedToAuthenticate(NotAuthenticated);
	}

	public static bool isPlayerAuthenticated()
	{
		return player != null;
	}

	public static string playerIdentifier()
	{
		return player;
	}

	public static void reportScore(long score, string leaderboardId)
	{
		Debug.Log("Game Center: score " + score + " sent to " + leaderboardId + (player == null ? ", not signed in" : ""));
		if (player == null)
		{
			GameCenterManager.reportScoreFailed(NotAuthenticated);
			return;
		}
		if (!boards.ContainsKey(leaderboardId))
			boards[leaderboardId] = new Dictionary<string, long>();
		long best;
		if (!boards[leaderboardId].TryGetValue(player, out best) || best < score)
			boards[leaderboardId][player] = score;
		GameCenterManager.reportScoreFinished(leaderboardId);
	}

	static GameCenterRetrieveScoresResult Scores(string leaderboardId, string onlyId, int start, int end)
	{
		Dictionary<string, long> board;
		boards.TryGetValue(leaderboardId, out board);
		return new GameCenterRetrieveScoresResult { scores = (board ?? new Dictionary<string, long>()).Where(s => onlyId == null || s.Key == onlyId)
			.OrderByDescending(s => s.Value).Skip(start - 1).Take(end - start + 1)
			.Select(s => new GameCenterScore { playerId = s.Key, alias = aliases[s.Key], value = s.Value }).ToList() };
	}

	public static void retrieveScores(bool friendsOnly, GameCenterLeaderboardTimeScope timeScope, int start, int end, string leaderboardId)
	{
		if (player == null)
			GameCenterManager.retrieveScoresFailed(NotAuthenticated);
		else
			GameCenterManager.scoresLoaded(Scores(leaderboardId, friendsOnly ? player : null, start, end));
	}

	public static void retrieveScoresForPlayerId(string playerId, string leaderboardId)
	{
		if (player == null)
			GameCenterManager.retrieveScoresForPlayerIdFailed(NotAuthenticated);
		else
			GameCenterManager.scoresForPlayerIdLoaded(Scores(leaderboardId, playerId, 1, 1));
	}

	public static void loadPlayerData(string[] playerIds, bool loadPhotos, bool largePhotos)
	{
		GameCenterManager.playerDataLoaded(playerIds.Select(id => new GameCenterPlayer { playerId = id }).ToList());
	}

	public static void getAchievements()
	{
		if (player == null)
			GameCenterManager.loadAchievementsFailed(NotAuthenticated);
		else
			GameCenterManager.achievementsLoaded(achievements.Select(a => new GameCenterAchievement { identifier = a.Key, percentComplete = a.Value, completed = a.Value >= 100f }).ToList());
	}

	public static void reportAchievement(string identifier, float percentComplete)
	{
		Debug.Log("Game Center: achievement " + identifier + " " + percentComplete + "% sent" + (player == null ? ", not signed in" : ""));
		if (player == null)
		{
			GameCenterManager.reportAchievementFailed(NotAuthenticated);
			return;
		}
		float old;
		achievements.TryGetValue(identifier, out old);
		achievements[identifier] = Math.Min(100f, Math.Max(old, percentComplete));
		GameCenterManager.reportAchievementFinished(identifier);
	}

	public static void resetAchievements()
	{
		if (player == null)
		{
			GameCenterManager.resetAchievementsFailed(NotAuthenticated);
			return;
		}
		achievements.Clear();
		GameCenterManager.resetAchievementsFinished();
	}

	public static void retrieveAchievementMetadata()
	{
		if (player == null)
			GameCenterManager.retrieveAchievementMetadataFailed(NotAuthenticated);
		else
			GameCenterManager.achievementMetadataLoaded(new List<GameCenterAchievementMetadata>());
	}

	public static void showAchievements()
	{
	}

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
