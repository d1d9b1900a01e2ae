/*
 * Connects the game's social layer to Google Play Games through the Prime31 plugin. It handles
 * sign-in, submitting and listing leaderboard scores with player avatars, and incremental
 * achievements. Requests go out through PlayGameServices, and results come back as GPGManager
 * events hooked in OnEnable; those callbacks then raise this class's own events. Login, score
 * loading and picture loading share one timeout coroutine. Each stage stops the previous timeout
 * before arming its own, so only the latest stage can raise OnTimedOut. Achievement metadata is
 * kept locally and raised as soon as progress is reported, so later reloads only accept higher
 * step counts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Beebyte.Obfuscator;
using Prime31;

public class GooglePlayServicesManager : SocialNetwork {

	/// <summary>
	/// Rebuilt on every successful score load; entries start without pictures and get them as each
	/// avatar arrives.
	/// </summary>
	private List<LeaderboardProfile> ScoresProfiles = new List<LeaderboardProfile>();
	/// <summary>
	/// Avatar cache keyed by player id; it outlives each leaderboard load, so repeat players skip
	/// the download.
	/// </summary>
	Dictionary<string, Texture2D> pictures = new Dictionary<string, Texture2D>();
	public float secondsToWaitForResponse = 10.0f;
	private List<GPGAchievementMetadata> achievementsMetaData = new List<GPGAchievementMetadata>();
	private bool isPushingScore;
	/// <summary>
	/// Stays 0 until the player's own score is read; PushScore only submits scores above it.
	/// </summary>
	private int playerScoreFromGooglePlay = 0;
	/// <summary>
	/// Used for refreshes and for reading the player's own score; PushScore submits to the id it is
	/// given instead.
	/// </summary>
	private string leaderboardID = "YOUR_LEADERBOARD_ID";
	/// <summary>
	/// Avatars attached in the current load, compared against totalPictures to know when the list
	/// is complete.
	/// </summary>
	private int loadedPictures;
	private int totalPictures;
	public Texture2D defaultUserPic;
	/// <summary>
	/// Handle of the one pending timeout, kept so the next stage can stop it.
	/// </summary>
	private IEnumerator coroutine;

	/*	*****************	AUTHENTIFICATION	*****************
                 
    */

	void OnEnable() {
		GPGManager.authenticationSucceededEvent += AuthentificationSuccessful;
		GPGManager.authenticationFailedEvent += AuthentificationFailed;
		GPGManager.submitScoreSucceededEvent += ReportScoreFinished;
		GPGManager.submitScoreFailedEvent += ReportScoreFailed;
		GPGManager.loadCurrentPlayerLeaderboardScoreSucceededEvent += RetrieveUserScoreSuccessful;
		GPGManager.loadCurrentPlayerLeaderboardScoreFailedEvent += RetrieveUserScoreFailed;
		GPGManager.loadScoresSucceededEvent += LoadScoresSuccessful;
		GPGManager.loadScoresFailedEvent += LoadScoresFailed;
		GPGManager.loadPlayerCompletedEvent += PlayerProfileLoaded;
		GPGManager.reloadDataForKeySucceededEvent += ReloadDataForKeySucceededEvent;
		GPGManager.incrementAchievementFailedEvent += incrementAchievementFailedEvent;
		GPGManager.incrementAchievementSucceededEvent += incrementAchievementSucceded;
	}

	void OnDisable() {
		GPGManager.authenticationSucceededEvent -= AuthentificationSuccessful;
		GPGManager.authenticationFailedEvent -= AuthentificationFailed;
		GPGManager.submitScoreSucceededEvent -= ReportScoreFinished;
		GPGManager.submitScoreFailedEvent -= ReportScoreFailed;
		GPGManager.loadCurrentPlayerLeaderboardScoreSucceededEvent -= RetrieveUserScoreSuccessful;
		GPGManager.loadCurrentPlayerLeaderboardScoreFailedEvent -= RetrieveUserScoreFailed;
		GPGManager.loadScoresSucceededEvent -= LoadScoresSuccessful;
		GPGManager.loadScoresFailedEvent -= LoadScoresFailed;
		GPGManager.loadPlayerCompletedEvent -= PlayerProfileLoaded;
		GPGManager.reloadDataForKeySucceededEvent -= ReloadDataForKeySucceededEvent;
		GPGManager.incrementAchievementFailedEvent -= incrementAchievementFailedEvent;
		GPGManager.incrementAchievementSucceededEvent -= incrementAchievementSucceded;
	}

	public override void Initialize() {
		// When AppProtection.appIsCracked is set, sign-in is never attempted, so no score or
		// achievement flow starts.
		if (AppProtection.appIsCracked)
			return;

		if (!IsLoggedIn()) {
			// The timeout is armed before authenticate, so a sign-in that never answers still ends
			// in OnTimedOut("LoginCallback").
			StopTimeoutCoroutine();
			coroutine = CheckIfTimedOut(CallbacksTimeOut.LoginCallback);
			StartCoroutine(coroutine);
			PlayGameServices.authenticate();
		} else {
			// Already signed in: skip authentication and go straight to loading score and
			// achievement data.
			AuthentificationSuccessful(string.Empty);
		}
	}

	public override bool IsLoggedIn() {
		if (PlayGameServices.isSignedIn()) {
			return true;
		}
		else {
			return false;
		}
	}

	/// <summary>
	/// Marks a submission as in flight until the success or failure callback clears it.
	/// </summary>
	public override void PushScore(long score, string leaderBoardID) {		
		// With 500 stored, a push of 400 is dropped and 600 is submitted; a dropped score leaves
		// isPushingScore false.
		if (IsLoggedIn() && playerScoreFromGooglePlay < score) {
			isPushingScore = true;
			PlayGameServices.submitScore(leaderBoardID, score, string.Empty);
		}
	}

	public override bool IsPushingScore() {
		return isPushingScore;
	}

	#region ScoreBoards
	
	/// <summary>
	/// The empty default handlers let these events be invoked without a null check.
	/// </summary>
	public override event System.Action<List<LeaderboardProfile>> OnLoadedScoresProfiles = delegate {};
	public override event System.Action<string> OnTimedOut = delegate {};
	public override event System.Action<string> OnError = delegate {};
	public override event System.Action<int> ReadyToSyncScore = delegate { };

	public override void RefreshLeaderboard(bool friendsOnly) {
		// Swaps any pending timeout for the scores stage; LoadScoresSuccessful stops it, and on
		// failure it is left to fire.
		StopTimeoutCoroutine();
		coroutine = CheckIfTimedOut(CallbacksTimeOut.ScoresCallback);
		StartCoroutine(coroutine);
		PlayGameServices.loadScoresForLeaderboard(leaderboardID, GPGLeaderboardTimeScope.AllTime, friendsOnly, false
		);
	}

	[Skip]
	public enum CallbacksTimeOut {
		LoginCallback,
		ScoresCallback,
		LoadingPictures
	}

	void LoadScoresSuccessful(List<GPGScore> scores) {
		// The scores timeout becomes a pictures timeout, because the list is published only after
		// every avatar is attached.
		StopTimeoutCoroutine();
		coroutine = CheckIfTimedOut(CallbacksTimeOut.LoadingPictures);
		StartCoroutine(coroutine);
		ScoresProfiles.Clear();
		ScoresProfiles = new List<LeaderboardProfile>();
		loadedPictures = 0;
		totalPictures = scores.Count;

		if (scores.Count == 0) {
            OnLoadedScoresProfiles.Invoke(ScoresProfiles);
		}

		else {
			int cnt = 0;
            playersCount = scores.Count;
			// Each entry starts with a null picture while its profile is requested. With 3 scores,
			// totalPictures is 3, and the list is published after the third picture is attached.
			for (int i = 0; i < scores.Count; i++) {
				ScoresProfiles.Add(new LeaderboardProfile(scores[i].displayName, scores[i].value, scores[i].playerId, null));
				PlayGameServices.loadPlayer(scores[i].playerId);
				cnt++;
			}
		}
	}
    int playersCount = 0;

	void PlayerProfileLoaded(GPGPlayerInfo info, string error) {
		StartCoroutine(LoadPicture(info.playerId, info.avatarUrl));
	}

	/// <summary>
	/// Resolves one player's picture: a cached texture after one frame, a download on a cache miss,
	/// or defaultUserPic without a URL. Every path ends in AddPictureToUserProfile.
	/// </summary>
	[Skip]
	IEnumerator LoadPicture(string id, string avatarURL) {
		// picture id is needed because some accounts do not have pic avatars
		if (avatarURL != null) {
			if (pictures.ContainsKey(id)) {
				yield return 0;

				AddPictureToUserProfile(id, pictures[id]);
			}
			else {
				WWW url = new WWW(avatarURL);
				yield return url;

				// Another load for the same id may fill the cache during the download, so the
				// entry is added or overwritten.
				if (!pictures.ContainsKey(id))
					pictures.Add(id, url.texture);
				else
					pictures[id] = url.texture;

				AddPictureToUserProfile(id, pictures[id]);
			}
		}
		else {
			AddPictureToUserProfile(id, defaultUserPic);
		}
	}

	/// <summary>
	/// Counts one picture per matching entry; an id no longer in ScoresProfiles counts nothing.
	/// </summary>
	void AddPictureToUserProfile(string id, Texture2D texture) {
		for (int i = 0; i < ScoresProfiles.Count; i++) {
			if (ScoresProfiles[i].id == id) {
				ScoresProfiles[i].pic = texture;
				IncreaseLoadedPictures();
			}
		}
	}

	void IncreaseLoadedPictures() {
		loadedPictures++;
		// Only an exact match ends the load. The list is published only while still signed in.
		if (loadedPictures == totalPictures) {
			StopTimeoutCoroutine();
			if (IsLoggedIn())
				OnLoadedScoresProfiles.Invoke(ScoresProfiles);
		}
	}

	/// <summary>
	/// Only logs; the scores timeout keeps running, so listeners learn of the failure through
	/// OnTimedOut.
	/// </summary>
	void LoadScoresFailed(string leaderboard, string error) {
		Debug.Log("loadScoresFailedEvent. leaderboardId: " + leaderboard + ", error: " + error);
	}
	#endregion

	#region Achievements

	/// <summary>
	/// Unlike the events above, this one starts with no handler; LeaderboardManager subscribes
	/// while enabled.
	/// </summary>
	public override event System.Action OnLoadedAchievements;

	public override string GetLeaderboardID() {
		return leaderboardID;
	}

	public override void ResetAchievements() {
	}

	/// <summary>
	/// Merges fresh metadata: the first load is taken whole, and later loads add unseen ids. An
	/// entry is replaced only when the service reports more completed steps: local 5 with service 3
	/// keeps 5, while service 7 replaces it.
	/// </summary>
	void ReloadDataForKeySucceededEvent(string param) {
		List<GPGAchievementMetadata> tempAchievements = PlayGameServices.getAllAchievementMetadata();
		// Set even when the service returns nothing, though OnLoadedAchievements fires only for a
		// non-empty list.
		achievementsHaveBeenLoaded = true;
		if (tempAchievements.Count > 0) {
			if (achievementsMetaData.Count > 0) {
				for (int i = 0; i < tempAchievements.Count; i++) {
					GPGAchievementMetadata currentMetaFromGooglePlay = GetAchievementMetadata(tempAchievements[i].achievementId);

					if (currentMetaFromGooglePlay != null) {
						if (currentMetaFromGooglePlay.completedSteps < tempAchievements[i].completedSteps) {
							achievementsMetaData[achievementsMetaData.IndexOf(currentMetaFromGooglePlay)] = tempAchievements[i];
						}
					}
					else {
						achievementsMetaData.Add(tempAchievements[i]);
					}
				}
			}
			else {
				achievementsMetaData = tempAchievements;
			}

			OnLoadedAchievements.Invoke();
		}
	}

	public override bool IsAchievementComplete(string achievementID) {
		if (achievementsMetaData != null) {
			for (int i = 0; i < achievementsMetaData.Count; i++) {
				if (achievementsMetaData[i].achievementId == achievementID) {
					// Complete means exactly zero steps left: 10 of 10 is true and 9 of 10 is
					// false; unknown ids give false.
					if (achievementsMetaData[i].numberOfSteps - achievementsMetaData[i].completedSteps == 0) {
						return true;
					}
				}
			}
		}
		return false;
	}

	public override void LoadAchievements() {
	}

	/// <summary>
	/// Returns false when signed out or the achievement's data is not loaded yet; otherwise true,
	/// whether the achievement was already complete or an increment was sent. The local step count
	/// is raised at once without waiting for the service.
	/// </summary>
	public override bool ReportAchievementProgress(string achievementID, float progressCompleted) {
		if (IsLoggedIn() && GetAchievementMetadata(achievementID) != null) {
			if (!IsAchievementComplete(achievementID)) {
				// The step gap to the requested percentage is added to the local count right away.
				int increment = CalculateNecessaryIncrement(achievementID, progressCompleted);
				PlayGameServices.incrementAchievement(achievementID, CalculateNecessaryIncrement(achievementID, progressCompleted));
				GetAchievementMetadata(achievementID).completedSteps += increment;
			}
			else {
				return true;
			}
		}
		else {
			return false;
		}
		return true;
	}

	/// <summary>
	/// Returns the first entry with this id, or null before metadata loads or when the id is
	/// absent.
	/// </summary>
	public GPGAchievementMetadata GetAchievementMetadata(string achievementID) {
		for (int i = 0; i < achievementsMetaData.Count; i++) {
			if (achievementsMetaData[i].achievementId == achievementID) {
				return achievementsMetaData[i];
			}
		}
		return null;
	}

	public override float GetAchievementProgress(string achievementID) {
		if (GetAchievementMetadata(achievementID) == null) {
			return 0;
		}
		else {
			// Percentage from 0 to 100; 3 of 12 steps gives 25.
			return ((float)GetAchievementMetadata(achievementID).completedSteps / (float)GetAchievementMetadata(achievementID).numberOfSteps) * 100.0f;
		}
	}

	/// <summary>
	/// With 10 steps and 3 done (30%), a target of 75 gives 4.5 steps, truncated to 4; a lower
	/// target yields a negative number. The id must be known, since its metadata is used without a
	/// null check.
	/// </summary>
	int CalculateNecessaryIncrement(string achievementID, float progressCompleted) {
		GPGAchievementMetadata achievement = GetAchievementMetadata(achievementID);
		float achievementProgress = ((float)achievement.completedSteps / (float)achievement.numberOfSteps) * 100.0f;
		float progress = progressCompleted - achievementProgress;
		float returnValue = ((progress / 100.0f) * (float)achievement.numberOfSteps);
		return (int)returnValue;
	}
	#endregion

	public bool achievementsHaveBeenLoaded = false;
	public override bool IsAchievementsLoadingFinished() {
		return achievementsHaveBeenLoaded;
	}

	void AuthentificationSuccessful(string msg) {
		// Cancels the login timeout, then fetches the player's score, which feeds PushScore and
		// ReadyToSyncScore, and reloads achievement data.
		StopTimeoutCoroutine();
		PlayGameServices.loadCurrentPlayerLeaderboardScore(leaderboardID, GPGLeaderboardTimeScope.AllTime, false);
		PlayGameServices.reloadAchievementAndLeaderboardData();
	}

	void AuthentificationFailed(string msg) {
        StopTimeoutCoroutine();
        // The error is reported first; if the service still shows the player signed in, the
        // success path runs anyway.
        OnError.Invoke(msg);
		if (IsLoggedIn()) {
			AuthentificationSuccessful("hack to fix score sync");
		}
	}
	#region Score
	void RetrieveUserScoreSuccessful(GPGScore result) {
		StopTimeoutCoroutine();
        playerScoreFromGooglePlay = (int)result.value;
        ReadyToSyncScore.Invoke(playerScoreFromGooglePlay);
	}

	void RetrieveUserScoreFailed(string s1, string s2) {
		Debug.Log("Loading Google Play scores for the user has failed");
		Debug.Log(s1);
		Debug.Log(s2);
	}

	void ReportScoreFinished(string leaderboardId, Dictionary<string, object> scoreReport) {
		isPushingScore = false;
		// Reloads the all-players leaderboard so the new score shows; a failed submit only clears
		// the flag.
		RefreshLeaderboard(false);
	}

	void ReportScoreFailed(string s1, string s2) {
		isPushingScore = false;
		Debug.Log("Submitting Google Play scores for the user has failed");
		Debug.Log(s1);
		Debug.Log(s2);
	}
	#endregion Score

	#region Incremental achievements
	private void incrementAchievementFailedEvent(string achievementId, string error) {
		Debug.Log("incrementAchievementFailedEvent. achievementId: " + achievementId + ", error: " + error);
	}

	private void incrementAchievementSucceded(string achievementId, bool succ) {
		Debug.Log("ID: " + achievementId + "     NAME :  " + GetAchievementMetadata(achievementId).name + "   PROGRESS :  " + GetAchievementProgress(achievementId));
	}
	#endregion Incremental achievements

	/// <summary>
	/// Fires OnTimedOut with the stage name unless StopTimeoutCoroutine cancels it first.
	/// </summary>
	private IEnumerator CheckIfTimedOut(CallbacksTimeOut callback) {
		yield return new WaitForSeconds(secondsToWaitForResponse);
        OnTimedOut.Invoke(callback.ToString());
	}

	private void StopTimeoutCoroutine() {
		if (coroutine != null) {
			StopCoroutine(coroutine);
		}
	}
}
