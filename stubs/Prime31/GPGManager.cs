// Stand-in for the Prime31 Play Game Services plug-in (Prime31.GPGManager): no network is used; PlayGameServices raises these events.
using System;
using System.Collections.Generic;

namespace Prime31
{
	/// <summary>
	/// A plain static class whose events fire only through these internal methods; in Prime31 the
	/// manager is a MonoBehaviour whose handlers are fed by messages from the native plug-in.
	/// </summary>
	public static class GPGManager
	{
		public static event Action<string> authenticationSucceededEvent;
		public static event Action<string> authenticationFailedEvent;
		public static event Action<string, Dictionary<string, object>> submitScoreSucceededEvent;
		public static event Action<string, string> submitScoreFailedEvent;
		public static event Action<GPGScore> loadCurrentPlayerLeaderboardScoreSucceededEvent;
		public static event Action<string, string> loadCurrentPlayerLeaderboardScoreFailedEvent;
		public static event Action<List<GPGScore>> loadScoresSucceededEvent;
		public static event Action<string, string> loadScoresFailedEvent;
		public static event Action<GPGPlayerInfo, string> loadPlayerCompletedEvent;
		public static event Action<string> reloadDataForKeySucceededEvent;
		public static event Action<string, bool> incrementAchievementSucceededEvent;
		public static event Action<string, string> incrementAchievementFailedEvent;
		public static event Action<GPGSnapshotMetadata> snapshotListUserSelectedSnapshotEvent;
		public static event Action<GPGSnapshot> loadSnapshotSucceededEvent;
		public static event Action<string> loadSnapshotFailedEvent;
		public static event Action saveSnapshotSucceededEvent;
		public static event Action<string> saveSnapshotFailedEvent;

		internal static void authenticationSucceeded(string playerId) { authenticationSucceededEvent?.Invoke(playerId); }
		internal static void authenticationFailed(string error) { authenticationFailedEvent?.Invoke(error); }
		internal static void submitScoreSucceeded(string id, Dictionary<string, object> report) { submitScoreSucceededEvent?.Invoke(id, report); }
		internal static void submitScoreFailed(string id, string error) { submitScoreFailedEvent?.Invoke(id, error); }
		internal static void loadCurrentPlayerLeaderboardScoreSucceeded(GPGScore score) { loadCurrentPlayerLeaderboardScoreSucceededEvent?.Invoke(score); }
		internal static void loadCurrentPlayerLeaderboardScoreFailed(string id, string error) { loadCurrentPlayerLeaderboardScoreFailedEvent?.Invoke(id, error); }
		internal static void loadScoresSucceeded(List<GPGScore> scores) { loadScoresSucceededEvent?.Invoke(scores); }
		internal static void loadScoresFailed(string id, string error) { loadScoresFailedEvent?.Invoke(id, error); }
		internal static void loadPlayerCompleted(GPGPlayerInfo info, string error) { loadPlayerCompletedEvent?.Invoke(info, error); }
		internal static void reloadDataForKeySucceeded(string key) { reloadDataForKeySucceededEvent?.Invoke(key); }
		internal static void incrementAchievementSucceeded(string id, bool newlyUnlocked) { incrementAchievementSucceededEvent?.Invoke(id, newlyUnlocked); }
		internal static void incrementAchievementFailed(string id, string error) { incrementAchievementFailedEvent?.Invoke(id, error); }
		internal static void snapshotListUserSelectedSnapshot(GPGSnapshotMetadata metadata) { snapshotListUserSelectedSnapshotEvent?.Invoke(metadata); }
		internal static void loadSnapshotSucceeded(GPGSnapshot snapshot) { loadSnapshotSucceededEvent?.Invoke(snapshot); }
		internal static void loadSnapshotFailed(string error) { loadSnapshotFailedEvent?.Invoke(error); }
		internal static void saveSnapshotSucceeded() { saveSnapshotSucceededEvent?.Invoke(); }
		internal static void saveSnapshotFailed(string error) { saveSnapshotFailedEvent?.Invoke(error); }
	}
}
