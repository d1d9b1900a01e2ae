/*
 * Game Center backend for login, one leaderboard and achievements. Each request is a binding call
 * whose answer arrives later through a plugin event. Initialize either logs in or, when already
 * signed in, fetches the player's own score and loads achievements; that load chains achievements,
 * then metadata, then OnLoadedAchievements. A leaderboard refresh chains scores, then player data
 * and pictures, before OnLoadedScoresProfiles. One shared timeout coroutine watches the pending
 * request: each new request stops the previous one, and answers stop it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

/// <summary>
/// Game Center backend. The plugin reports results through static GameCenterManager events hooked
/// in OnEnable.
/// </summary>
public class GameCenterSingleton : SocialNetwork
{
	/// <summary>
	/// Says which request a timeout belongs to; its name is the string passed to OnTimedOut.
	/// </summary>
	public enum CallbacksTimeOut
	{
		LoginCallback,
		ScoresCallback,
		LoadingPictures
	}

	/// <summary>
	/// Null until achievementsLoaded stores a non-empty list, and set back to null by each
	/// LoadAchievements; until then lookups give false, null or 0.
	/// </summary>
	private List<GameCenterAchievement> achievements;

	private List<GameCenterAchievementMetadata> achievementsMetaData;

	/// <summary>
	/// Only achievementMetadataLoaded sets this, and this class never sets it back to false.
	/// </summary>
	public bool achievementsHaveBeenLoaded;

	/// <summary>
	/// Seconds CheckIfTimedOut waits before raising OnTimedOut.
	/// </summary>
	public float secondsToWaitForResponse = 10f;

	/// <summary>
	/// Number of leaderboard entries requested, starting at rank 1.
	/// </summary>
	public int maxNoOfProfiles = 25;

	private string LEADERBOARD_ID = "JalvaNia_TopScores";

	/// <summary>
	/// True from PushScore's report until its finished or failed callback.
	/// </summary>
	private bool isPushingScore;

	private string[] userIDs;

	/// <summary>
	/// The player's own score from Game Center, or -1 when there is none.
	/// </summary>
	private int playerScoreFromGameCenter;

	private List<LeaderboardProfile> ScoresProfiles = new List<LeaderboardProfile>();

	/// <summary>
	/// Profile photos cached by player ID across refreshes; the first photo stored for an ID is
	/// kept.
	/// </summary>
	private Dictionary<string, Texture2D> pictures = new Dictionary<string, Texture2D>();

	public Texture2D defaultUserPic;

	/// <summary>
	/// The one running timeout, kept so StopTimeoutCoroutine can cancel it.
	/// </summary>
	private IEnumerator coroutine;

	/// <summary>
	/// These events start with an empty handler so they can be raised without a null check;
	/// OnLoadedAchievements has none and is checked before it is raised.
	/// </summary>
	public override event Action<List<LeaderboardProfile>> OnLoadedScoresProfiles = delegate
	{
	};

	public override event Action<string> OnTimedOut = delegate
	{
	};

	public override event Action<string> OnError = delegate
	{
	};

	public override event Action<int> ReadyToSyncScore = delegate
	{
	};

	public override event Action OnLoadedAchievements;

	/// <summary>
	/// When not signed in, arms the login timeout before asking to authenticate;
	/// playerAuthenticated then makes the same two requests as the signed-in branch.
	/// </summary>
	public override void Initialize()
	{
		if (!IsLoggedIn())
		{
			StopTimeoutCoroutine();
			coroutine = CheckIfTimedOut(CallbacksTimeOut.LoginCallback);
			StartCoroutine(coroutine);
			GameCenterBinding.authenticateLocalPlayer();
		}
		else
		{
			GameCenterBinding.retrieveScoresForPlayerId(GameCenterBinding.playerIdentifier(), LEADERBOARD_ID);
			LoadAchievements();
		}
	}

	public override bool IsLoggedIn()
	{
		return GameCenterBinding.isPlayerAuthenticated();
	}

	/// <summary>
	/// Removes itself from the static event, so later player-score results are ignored until
	/// OnEnable adds it again. Only the first score returned is read.
	/// </summary>
	private void RetrieveUserScore(GameCenterRetrieveScoresResult result)
	{
		StopTimeoutCoroutine();
		GameCenterManager.scoresForPlayerIdLoadedEvent -= RetrieveUserScore;
		if (result.scores.Count == 0)
		{
			playerScoreFromGameCenter = -1;
		}
		else
		{
			playerScoreFromGameCenter = (int)result.scores[0].value;
		}
		ReadyToSyncScore(playerScoreFromGameCenter);
	}

	public void ShowLeaderboardUI()
	{
		if (IsLoggedIn())
		{
			GameCenterBinding.showLeaderboardWithTimeScopeAndLeaderboard(GameCenterLeaderboardTimeScope.AllTime, LEADERBOARD_ID);
		}
	}

	public void ShowAchievementUI()
	{
		if (IsLoggedIn())
		{
			GameCenterBinding.showAchievements();
		}
	}

	public override void ResetAchievements()
	{
		GameCenterBinding.resetAchievements();
	}

	/// <summary>
	/// Linear search of the loaded achievements; gives false while they are not loaded.
	/// </summary>
	public override bool IsAchievementComplete(string achievementID)
	{
		if (achievements != null)
		{
			foreach (GameCenterAchievement achievement in achievements)
			{
				if (achievement.identifier == achievementID && achievement.completed)
				{
					return true;
				}
			}
		}
		return false;
	}

	public GameCenterAchievement GetAchievement(string achievementID)
	{
		if (achievements != null)
		{
			foreach (GameCenterAchievement achievement in achievements)
			{
				if (achievement.identifier == achievementID)
				{
					return achievement;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Percent complete as Game Center reports it, or 0 for an unknown ID or before loading.
	/// </summary>
	public override float GetAchievementProgress(string achievementID)
	{
		if (GetAchievement(achievementID) == null)
		{
			return 0f;
		}
		return GetAchievement(achievementID).percentComplete;
	}

	/// <summary>
	/// Clears the previous user IDs and arms the scores timeout; scoresLoaded gets the answer.
	/// </summary>
	public override void RefreshLeaderboard(bool friendsOnly)
	{
		userIDs = null;
		StopTimeoutCoroutine();
		coroutine = CheckIfTimedOut(CallbacksTimeOut.ScoresCallback);
		StartCoroutine(coroutine);
		GameCenterBinding.retrieveScores(friendsOnly, GameCenterLeaderboardTimeScope.AllTime, 1, maxNoOfProfiles, LEADERBOARD_ID);
	}

	/// <summary>
	/// Drops the old list so stale entries can't be read while the new load is under way.
	/// </summary>
	public override void LoadAchievements()
	{
		achievements = null;
		GameCenterBinding.getAchievements();
	}

	private void LoadAchievementsMetaData()
	{
		achievementsMetaData = null;
		GameCenterBinding.retrieveAchievementMetadata();
	}

	/// <summary>
	/// Does nothing when not signed in; reportScoreFinished clears the flag and refreshes the
	/// leaderboard.
	/// </summary>
	public override void PushScore(long score, string leaderBoardID)
	{
		if (IsLoggedIn())
		{
			isPushingScore = true;
			GameCenterBinding.reportScore(score, leaderBoardID);
		}
	}

	/// <summary>
	/// Returns false only when not signed in. An achievement already complete is not reported
	/// again. True means the report was sent or wasn't needed, not that it succeeded.
	/// </summary>
	public override bool ReportAchievementProgress(string achievementID, float progressCompleted)
	{
		if (IsLoggedIn())
		{
			if (!IsAchievementComplete(achievementID))
			{
				GameCenterBinding.reportAchievement(achievementID, progressCompleted);
			}
			else
			{
				return true;
			}
		}
		else
		{
			return false;
		}
		return true;
	}

	public override bool IsPushingScore()
	{
		return isPushingScore;
	}

	public List<GameCenterAchievement> GetAchievements()
	{
		return achievements;
	}

	public List<GameCenterAchievementMetadata> GetAchievementsMetadata()
	{
		return achievementsMetaData;
	}

	public override string GetLeaderboardID()
	{
		return LEADERBOARD_ID;
	}

	public override bool IsAchievementsLoadingFinished()
	{
		return achievementsHaveBeenLoaded;
	}

	private void playerAuthenticated()
	{
		StopTimeoutCoroutine();
		GameCenterBinding.retrieveScoresForPlayerId(GameCenterBinding.playerIdentifier(), LEADERBOARD_ID);
		LoadAchievements();
	}

	private void playerFailedToAuthenticate(string error)
	{
		OnError(error);
	}

	/// <summary>
	/// Second leaderboard step: gives each profile its cached photo or defaultUserPic, then hands
	/// the list out. It pairs players with ScoresProfiles by index, so players must come back in
	/// userIDs order and be no more than the profiles, or an index throws.
	/// </summary>
	private void playerDataLoaded(List<GameCenterPlayer> players)
	{
		StopTimeoutCoroutine();
		for (int i = 0; i < players.Count; i++)
		{
			if (players[i].hasProfilePhoto)
			{
				if (!pictures.ContainsKey(players[i].playerId))
				{
					pictures.Add(players[i].playerId, players[i].profilePhoto);
				}
				ScoresProfiles[i].pic = pictures[players[i].playerId];
			}
			else
			{
				ScoresProfiles[i].pic = defaultUserPic;
			}
		}
		players.Clear();
		OnLoadedScoresProfiles(ScoresProfiles);
	}

	/// <summary>
	/// First leaderboard step: arms the pictures timeout, rebuilds the profiles from the scores and
	/// asks for player data. With no scores, the empty list is handed out at once.
	/// </summary>
	private void scoresLoaded(GameCenterRetrieveScoresResult result)
	{
		StopTimeoutCoroutine();
		coroutine = CheckIfTimedOut(CallbacksTimeOut.LoadingPictures);
		StartCoroutine(coroutine);
		List<GameCenterScore> scores = result.scores;
		ScoresProfiles.Clear();
		ScoresProfiles = new List<LeaderboardProfile>();
		if (scores.Count == 0)
		{
			OnLoadedScoresProfiles(ScoresProfiles);
			return;
		}
		userIDs = new string[scores.Count];
		for (int i = 0; i < scores.Count; i++)
		{
			userIDs[i] = scores[i].playerId;
			ScoresProfiles.Add(new LeaderboardProfile(scores[i].alias, scores[i].value, scores[i].playerId));
		}
		GameCenterBinding.loadPlayerData(userIDs, true, false);
	}

	private void retrieveScoresFailed(string error)
	{
		OnError(error);
	}

	private void retrieveScoresForPlayerIdFailed(string error)
	{
		Debug.Log("retrieveScoresForPlayerIdFailed: " + error);
	}

	/// <summary>
	/// A successful report refreshes the global leaderboard rather than the friends-only one.
	/// </summary>
	private void reportScoreFinished(string category)
	{
		isPushingScore = false;
		RefreshLeaderboard(false);
	}

	private void reportScoreFailed(string error)
	{
		isPushingScore = false;
		OnError(error);
	}

	/// <summary>
	/// Last achievement step. Empty metadata leaves the field null and raises nothing; otherwise
	/// the loaded flag is set and OnLoadedAchievements raised only if some handler is subscribed.
	/// </summary>
	private void achievementMetadataLoaded(List<GameCenterAchievementMetadata> achievementMetadata)
	{
		if (achievementsMetaData != null)
		{
			achievementsMetaData = null;
		}
		if (achievementMetadata.Count != 0)
		{
			achievementsMetaData = achievementMetadata;
			if (this.OnLoadedAchievements != null)
			{
				achievementsHaveBeenLoaded = true;
				this.OnLoadedAchievements();
			}
		}
	}

	private void retrieveAchievementMetadataFailed(string error)
	{
		Debug.Log("retrieveAchievementMetadataFailed: " + error);
	}

	private void resetAchievementsFinished()
	{
		Debug.Log("resetAchievmenetsFinished");
	}

	private void resetAchievementsFailed(string error)
	{
		Debug.Log("resetAchievementsFailed: " + error);
	}

	/// <summary>
	/// An empty list leaves achievements null; metadata is requested either way.
	/// </summary>
	private void achievementsLoaded(List<GameCenterAchievement> achievements)
	{
		if (this.achievements != null)
		{
			this.achievements = null;
		}
		if (achievements.Count != 0)
		{
			this.achievements = achievements;
		}
		LoadAchievementsMetaData();
	}

	private void loadAchievementsFailed(string error)
	{
		Debug.Log("loadAchievementsFailed: " + error);
	}

	private void reportAchievementFinished(string identifier)
	{
		Debug.Log("reportAchievementFinished: " + identifier);
	}

	private void reportAchievementFailed(string error)
	{
		Debug.Log("reportAchievementFailed: " + error);
	}

	/// <summary>
	/// Raises OnTimedOut after the wait unless StopTimeoutCoroutine cancels it first.
	/// </summary>
	private IEnumerator CheckIfTimedOut(CallbacksTimeOut callback)
	{
		yield return new WaitForSeconds(secondsToWaitForResponse);
		OnTimedOut(callback.ToString());
	}

	/// <summary>
	/// Does nothing if no timeout has ever been started.
	/// </summary>
	private void StopTimeoutCoroutine()
	{
		if (coroutine != null)
		{
			StopCoroutine(coroutine);
		}
	}

	/// <summary>
	/// Handlers stay attached only while enabled; OnDisable removes the same set.
	/// </summary>
	private void OnEnable()
	{
		GameCenterManager.playerDataLoadedEvent += playerDataLoaded;
		GameCenterManager.playerAuthenticatedEvent += playerAuthenticated;
		GameCenterManager.playerFailedToAuthenticateEvent += playerFailedToAuthenticate;
		GameCenterManager.reportScoreFailedEvent += reportScoreFailed;
		GameCenterManager.reportScoreFinishedEvent += reportScoreFinished;
		GameCenterManager.retrieveScoresFailedEvent += retrieveScoresFailed;
		GameCenterManager.scoresLoadedEvent += scoresLoaded;
		GameCenterManager.retrieveScoresForPlayerIdFailedEvent += retrieveScoresForPlayerIdFailed;
		GameCenterManager.scoresForPlayerIdLoadedEvent += RetrieveUserScore;
		GameCenterManager.reportAchievementFailedEvent += reportAchievementFailed;
		GameCenterManager.reportAchievementFinishedEvent += reportAchievementFinished;
		GameCenterManager.loadAchievementsFailedEvent += loadAchievementsFailed;
		GameCenterManager.achievementsLoadedEvent += achievementsLoaded;
		GameCenterManager.resetAchievementsFailedEvent += resetAchievementsFailed;
		GameCenterManager.resetAchievementsFinishedEvent += resetAchievementsFinished;
		GameCenterManager.retrieveAchievementMetadataFailedEvent += retrieveAchievementMetadataFailed;
		GameCenterManager.achievementMetadataLoadedEvent += achievementMetadataLoaded;
	}

	/// <summary>
	/// The GameCenterManager events are static, so each handler added in OnEnable must be removed
	/// here or it would keep this object referenced.
	/// </summary>
	private void OnDisable()
	{
		GameCenterManager.playerDataLoadedEvent -= playerDataLoaded;
		GameCenterManager.playerAuthenticatedEvent -= playerAuthenticated;
		GameCenterManager.playerFailedToAuthenticateEvent -= playerFailedToAuthenticate;
		GameCenterManager.reportScoreFailedEvent -= reportScoreFailed;
		GameCenterManager.reportScoreFinishedEvent -= reportScoreFinished;
		GameCenterManager.retrieveScoresFailedEvent -= retrieveScoresFailed;
		GameCenterManager.scoresLoadedEvent -= scoresLoaded;
		GameCenterManager.retrieveScoresForPlayerIdFailedEvent -= retrieveScoresForPlayerIdFailed;
		GameCenterManager.scoresForPlayerIdLoadedEvent -= RetrieveUserScore;
		GameCenterManager.reportAchievementFailedEvent -= reportAchievementFailed;
		GameCenterManager.reportAchievementFinishedEvent -= reportAchievementFinished;
		GameCenterManager.loadAchievementsFailedEvent -= loadAchievementsFailed;
		GameCenterManager.achievementsLoadedEvent -= achievementsLoaded;
		GameCenterManager.resetAchievementsFailedEvent -= resetAchievementsFailed;
		GameCenterManager.resetAchievementsFinishedEvent -= resetAchievementsFinished;
		GameCenterManager.retrieveAchievementMetadataFailedEvent -= retrieveAchievementMetadataFailed;
		GameCenterManager.achievementMetadataLoadedEvent -= achievementMetadataLoaded;
	}
}
