// Stand-in for the Prime31 Play Game Services plug-in (Prime31.PlayGameServices and its data types): no network is used; scores, each player's achievement steps (the game's achievements, as set up on the service) and snapshots are kept in memory, a loaded one arriving on the next frame; each score or achievement sent is logged.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Prime31
{
	public static class PlayGameServices
	{
		const string NotSignedIn = "Not signed in to Play Game Services";
		static string player;
		static string snapshotChoice;
		static readonly Dictionary<string, string> names = new Dictionary<string, string>();
		static readonly Dictionary<string, Dictionary<string, long>> boards = new Dictionary<string, Dictionary<string, long>>();
		static readonly Dictionary<string, List<GPGAchievementMetadata>> achievements = new Dictionary<string, List<GPGAchievementMetadata>>();
		// The game's achievements as set up on the service: those of achievements.xml, under the ids that
		// AchievementIDsMap gives (GPGSIds has no achievement ids, so the game's own), with their tasks' targets as steps.
		static readonly GPGAchievementMetadata[] setUp =
		{
			new GPGAchievementMetadata { achievementId = "A_SLAYER", name = "Slayer", numberOfSteps = 100 },
			new GPGAchievementMetadata { achievementId = "A_JUMPER", name = "High jumper", numberOfSteps = 50 }
		};
		static readonly Dictionary<string, byte[]> snapshots = new Dictionary<string, byte[]>();

		/// <summary>
		/// Test hook: signs a player in (a null id signs out).
		/// </summary>
		public static void SignInForTest(string playerId, string displayName)
		{
			player = playerId;
			if (playerId != null)
				names[playerId] = displayName;
		}

		/// <summary>
		/// Test hook: the snapshot the player picks when the snapshot list is shown (null: the list is closed).
		/// </summary>
		public static void SetSnapshotChoiceForTest(string snapshotName)
		{
			snapshotChoice = snapshotName;
		}

		public static bool isSignedIn()
		{
			return player != null;
		}

		public static void authenticate()
		{
			if (isSignedIn())
				GPGManager.authenticationSucceeded(player);
			else
				GPGManager.authenticationFailed("Sign-in cancelled");
		}

		public static void submitScore(string leaderboardId, long score, string scoreTag = null)
		{
			Debug.Log("Play Games: score " + score + " sent to " + leaderboardId + (isSignedIn() ? "" : ", not signed in"));
			if (!isSignedIn())
			{
				GPGManager.submitScoreFailed(leaderboardId, NotSignedIn);
				return;
			}
			if (!boards.ContainsKey(leaderboardId))
				boards[leaderboardId] = new Dictionary<string, long>();
			long best;
			if (!boards[leaderboardId].TryGetValue(player, out best) || best < score)
				boards[leaderboardId][player] = score;
			GPGManager.submitScoreSucceeded(leaderboardId, new Dictionary<string, object> { { "score", boards[leaderboardId][player] } });
		}

		static List<GPGScore> Scores(string leaderboardId, bool onlyPlayer)
		{
			Dictionary<string, long> board;
			if (!boards.TryGetValue(leaderboardId, out board))
				return new List<GPGScore>();
			return board.Where(s => !onlyPlayer || s.Key == player).OrderByDescending(s => s.Value)
				.Select(s => new GPGScore { playerId = s.Key, displayName = names[s.Key], value = s.Value }).ToList();
		}

		public static void loadScoresForLeaderboard(string leaderboardId, GPGLeaderboardTimeScope timeScope, bool isSocial, bool personalCenteredOnly)
		{
			if (isSignedIn())
				GPGManager.loadScoresSucceeded(Scores(leaderboardId, isSocial));
			else
				GPGManager.loadScoresFailed(leaderboardId, NotSignedIn);
		}

		public static void loadCurrentPlayerLeaderboardScore(string leaderboardId, GPGLeaderboardTimeScope timeScope, bool isSocial)
		{
			List<GPGScore> scores = isSignedIn() ? Scores(leaderboardId, true) : new List<GPGScore>();
			if (scores.Count > 0)
				GPGManager.loadCurrentPlayerLeaderboardScoreSucceeded(scores[0]);
			else
				GPGManager.loadCurrentPlayerLeaderboardScoreFailed(leaderboardId, isSignedIn() ? "No score" : NotSignedIn);
		}

		public static void loadPlayer(string playerId)
		{
			if (isSignedIn())
				GPGManager.loadPlayerCompleted(new GPGPlayerInfo { playerId = playerId }, null);
			else
				GPGManager.loadPlayerCompleted(null, NotSignedIn);
		}

		/// <summary>
		/// The signed-in player's steps of each achievement, from none at his first sign-in.
		/// </summary>
		static List<GPGAchievementMetadata> Achievements()
		{
			if (!achievements.ContainsKey(player))
				achievements[player] = setUp.Select(a => a.Copy()).ToList();
			return achievements[player];
		}

		public static List<GPGAchievementMetadata> getAllAchievementMetadata()
		{
			return isSignedIn() ? Achievements().Select(a => a.Copy()).ToList() : new List<GPGAchievementMetadata>();
		}

		public static void incrementAchievement(string achievementId, int numSteps)
		{
			Debug.Log("Play Games: achievement " + achievementId + " +" + numSteps + " sent" + (isSignedIn() ? "" : ", not signed in"));
			GPGAchievementMetadata a = isSignedIn() ? Achievements().Find(x => x.achievementId == achievementId) : null;
			if (!isSignedIn() || a == null)
			{
				GPGManager.incrementAchievementFailed(achievementId, isSignedIn() ? "Unknown achievement" : NotSignedIn);
				return;
			}
			bool wasDone = a.completedSteps >= a.numberOfSteps;
			a.completedSteps = Math.Min(a.numberOfSteps, a.completedSteps + Math.Max(0, numSteps));
			GPGManager.incrementAchievementSucceeded(achievementId, !wasDone && a.completedSteps >= a.numberOfSteps);
		}

		public static void reloadAchievementAndLeaderboardData()
		{
			if (isSignedIn())
				GPGManager.reloadDataForKeySucceeded("achievements");
		}

		public static void saveSnapshot(string snapshotName, bool createIfMissing, byte[] data, string description, GPGSnapshotConflictPolicy conflictPolicy)
		{
			if (!isSignedIn() || (!createIfMissing && !snapshots.ContainsKey(snapshotName)))
			{
				GPGManager.saveSnapshotFailed(isSignedIn() ? "No such snapshot" : NotSignedIn);
				return;
			}
			snapshots[snapshotName] = data;
			GPGManager.saveSnapshotSucceeded();
		}

		public static void loadSnapshot(string snapshotName)
		{
			Later(() =>
			{
				if (isSignedIn() && snapshots.ContainsKey(snapshotName))
					GPGManager.loadSnapshotSucceeded(new GPGSnapshot { snapshotData = snapshots[snapshotName] });
				else
					GPGManager.loadSnapshotFailed(isSignedIn() ? "No such snapshot" : NotSignedIn);
			});
		}

		/// <summary>
		/// Raises a plug-in event on the next frame, as the plug-in's events arrive, from a hidden object's coroutine.
		/// </summary>
		static void Later(Action raise)
		{
			var g = new GameObject("~PlayGameServices");
			g.AddComponent<MonoBehaviour>().StartCoroutine(Raise(g, raise));
		}

		static IEnumerator Raise(GameObject g, Action raise)
		{
			yield return null;
			UnityEngine.Object.Destroy(g);
			raise();
		}

		public static void showSnapshotList(int maxSavedGamesToShow, string title, bool allowAddButton, bool allowDelete)
		{
			if (isSignedIn() && snapshotChoice != null && snapshots.ContainsKey(snapshotChoice))
				GPGManager.snapshotListUserSelectedSnapshot(new GPGSnapshotMetadata { name = snapshotChoice });
		}
	}

	public class GPGAchievementMetadata
	{
		public string achievementId;
		public string name;
		public int completedSteps;
		public int numberOfSteps;

		internal GPGAchievementMetadata Copy()
		{
			return (GPGAchievementMetadata)MemberwiseClone();
		}
	}

	public enum GPGLeaderboardTimeScope
	{
		AllTime
	}

	public class GPGPlayerInfo
	{
		public string playerId;
		public string avatarUrl;
	}

	public class GPGScore
	{
		public string playerId;
		public string displayName;
		public long value;
	}

	public class GPGSnapshot
	{
		public byte[] snapshotData;
	}

	public enum GPGSnapshotConflictPolicy
	{
		MostRecentlyModified
	}

	public class GPGSnapshotMetadata
	{
		public string name;
	}
}
