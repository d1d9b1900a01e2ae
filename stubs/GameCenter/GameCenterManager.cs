// Stand-in for the Prime31 Game Center plug-in (GameCenterManager): no network is used; GameCenterBinding raises these events.
using System;
using System.Collections.Generic;

/// <summary>
/// A plain static class whose events fire only through these internal methods, called by
/// GameCenterBinding before its call returns; in Prime31 the manager is a MonoBehaviour fed by
/// native messages that arrive after the binding call has returned.
/// </summary>
public static class GameCenterManager
{
	public static event Action playerAuthenticatedEvent;
	public static event Action<string> playerFailedToAuthenticateEvent;
	public static event Action<List<GameCenterPlayer>> playerDataLoadedEvent;
	public static event Action<string> reportScoreFinishedEvent;
	public static event Action<string> reportScoreFailedEvent;
	public static event Action<GameCenterRetrieveScoresResult> scoresLoadedEvent;
	public static event Action<string> retrieveScoresFailedEvent;
	public static event Action<GameCenterRetrieveScoresResult> scoresForPlayerIdLoadedEvent;
	public static event Action<string> retrieveScoresForPlayerIdFailedEvent;
	public static event Action<string> reportAchievementFinishedEvent;
	public static event Action<string> reportAchievementFailedEvent;
	public static event Action<List<GameCenterAchievement>> achievementsLoadedEvent;
	public static event Action<string> loadAchievementsFailedEvent;
	public static event Action resetAchievementsFinishedEvent;
	public static event Action<string> resetAchievementsFailedEvent;
	public static event Action<List<GameCenterAchievementMetadata>> achievementMetadataLoadedEvent;
	public static event Action<string> retrieveAchievementMetadataFailedEvent;

	internal static void playerAuthenticated() { playerAuthenticatedEvent?.Invoke(); }
	internal static void playerFailedToAuthenticate(string error) { playerFailedToAuthenticateEvent?.Invoke(error); }
	internal static void playerDataLoaded(List<GameCenterPlayer> players) { playerDataLoadedEvent?.Invoke(players); }
	internal static void reportScoreFinished(string leaderboardId) { reportScoreFinishedEvent?.Invoke(leaderboardId); }
	internal static void reportScoreFailed(string error) { reportScoreFailedEvent?.Invoke(error); }
	internal static void scoresLoaded(GameCenterRetrieveScoresResult result) { scoresLoadedEvent?.Invoke(result); }
	internal static void retrieveScoresFailed(string error) { retrieveScoresFailedEvent?.Invoke(error); }
	internal static void scoresForPlayerIdLoaded(GameCenterRetrieveScoresResult result) { scoresForPlayerIdLoadedEvent?.Invoke(result); }
	internal static void retrieveScoresForPlayerIdFailed(string error) { retrieveScoresForPlayerIdFailedEvent?.Invoke(error); }
	internal static void reportAchievementFinished(string id) { reportAchievementFinishedEvent?.Invoke(id); }
	internal static void reportAchievementFailed(string error) { reportAchievementFailedEvent?.Invoke(error); }
	internal static void achievementsLoaded(List<GameCenterAchievement> achievements) { achievementsLoadedEvent?.Invoke(achievements); }
	internal static void loadAchievementsFailed(string error) { loadAchievementsFailedEvent?.Invoke(error); }
	internal static void resetAchievementsFinished() { resetAchievementsFinishedEvent?.Invoke(); }
	internal static void resetAchievementsFailed(string error) { resetAchievementsFailedEvent?.Invoke(error); }
	internal static void achievementMetadataLoaded(List<GameCenterAchievementMetadata> metadata) { achievementMetadataLoadedEvent?.Invoke(metadata); }
	internal static void retrieveAchievementMetadataFailed(string error) { retrieveAchievementMetadataFailedEvent?.Invoke(error); }
}
