/*
 * Drives the social screen's three tabs: the Facebook leaderboard, the platform network
 * leaderboard, and Share with achievements. Opening a tab first drops the handlers on both
 * networks through Unsubscribe. It then subscribes only that tab's load, timeout and login
 * handlers, so a late reply from the other network cannot redraw the wrong list. Each load moves
 * shared panel objects between loading, signed-out, offline and timed-out states, and isLoading
 * records whether a refresh is awaited.
 */
using UnityEngine;
using System.Collections.Generic;
using Beebyte.Obfuscator;
using System.Collections;

public class SocialPanel : MonoBehaviour {
	/// <summary>
	/// Set in Awake; ToggleFriendsOnlyGC and LeaderboardManager reach the panel through Instance().
	/// </summary>
	private static SocialPanel instance;
	public GameObject fbLoginButton;
	public GameObject inviteButton;
	public GameObject recommendButton;
	public GameObject gcFriendsOnlyButton;
	public GameObject logInGCmessage;
	public GameObject logInFBMessage;
	public GameObject errorMessageObj;
	public LeaderboardManager leaderboardManager;
	public ToggleFriendsOnlyGC friendsOnlyForGameCenter;
	public UILocalize socialNetworkMessage;
	private string googlePlayMessageKey = "S_SOCIAL_GOOGLEPLAY_DESCRIPTION";
	private bool isLoading;

	public GameObject FBLeaderboard;
	public GameObject GCLeaderboard;
	public GameObject Share;
	public GameObject loadingIcon;

	void Awake() {
		instance = this;

		socialNetworkMessage.key = googlePlayMessageKey;
	}

	public static SocialPanel Instance() {
		return instance;
	}

	#region ButtonsCallback
	public void ShowGCLeadeboardPanel() {
		// Acts only when switching in, so clicking the open tab neither resubscribes nor reloads.
		if (!GCLeaderboard.activeSelf) {
			Unsubscribe();
			isLoading = false;
			SocialManager.Instance.socialNetwork.OnTimedOut += OnGamecenterTimedOut;
			SocialManager.Instance.socialNetwork.OnLoadedScoresProfiles += leaderboardManager.LoadLeaderboardData;
			SocialManager.Instance.socialNetwork.OnLoadedScoresProfiles += OnLoadingComplete;
			Share.SetActive(false);
			GCLeaderboard.SetActive(true);
			FBLeaderboard.SetActive(false);
			LoadGameCenterLeaderboardPanel();
		}
	}

	void LoadGameCenterLeaderboardPanel() {
		leaderboardManager.SetCurrentSpawnerAndScrollView(leaderboardManager.spawnerForPlatformSocialNetwork, leaderboardManager.platformSocialScrollView);
		// Signed in: clear old rows, check connectivity and request the all-players list. The
		// loaded or timed-out handler later hides the icon and clears isLoading.
		if (SocialManager.Instance.socialNetwork.IsLoggedIn()) {
			loadingIcon.SetActive(true);
			gcFriendsOnlyButton.SetActive(true);
			logInGCmessage.SetActive(false);
			leaderboardManager.ClearAll();
			CheckForInternetConnection();
			isLoading = true;
			SocialManager.Instance.socialNetwork.RefreshLeaderboard(false);
		}
		else {
			loadingIcon.SetActive(false);
			gcFriendsOnlyButton.SetActive(false);
			logInGCmessage.SetActive(true);
			errorMessageObj.SetActive(false);
		}
	}

	public void ShowFBLeaderboardPanel() {
		if (!FBLeaderboard.activeSelf) {
			isLoading = false;
			Unsubscribe();
			SocialManager.Instance.facebookManager.OnLoadedScoresProfiles += OnLoadingComplete;
			SocialManager.Instance.facebookManager.OnTimedOut += OnFacebookTimedOut;
			SocialManager.Instance.facebookManager.OnLoadedScoresProfiles += leaderboardManager.LoadLeaderboardData;
			SocialManager.Instance.facebookManager.OnFBLoggedIn += OnFBLoggedIn;
			Share.SetActive(false); 
			FBLeaderboard.SetActive(true);
			GCLeaderboard.SetActive(false);
			LoadFBLeaderboardPanel();
		}
	}

	void LoadFBLeaderboardPanel() {
		errorMessageObj.SetActive(false);

		leaderboardManager.SetCurrentSpawnerAndScrollView(leaderboardManager.spawnerForFacebook, leaderboardManager.facebookScrollView);
		if (SocialManager.Instance.facebookManager.IsLoggedIn()) {
			isLoading = true;
			ShowFbButtons(true);
			logInFBMessage.SetActive(false);
			fbLoginButton.SetActive(false);
			loadingIcon.SetActive(true);
			leaderboardManager.ClearAll();
			CheckForInternetConnection();
			SocialManager.Instance.facebookManager.RefreshLeaderboard();
		}
		else {
			logInFBMessage.SetActive(true);
			fbLoginButton.SetActive(true);
			ShowFbButtons(false);
			loadingIcon.SetActive(false);
		}
	}

	/// <summary>
	/// Offline: wipe the rows and show only the error message, hiding the loading icon, login
	/// prompts and buttons. The caller still issues its refresh afterwards.
	/// </summary>
	void CheckForInternetConnection() {
		if (Application.internetReachability != NetworkReachability.NotReachable) {
			errorMessageObj.SetActive(false);
		}
		else {
			leaderboardManager.ClearAll();
			errorMessageObj.SetActive(true);
			logInFBMessage.SetActive(false);
			logInGCmessage.SetActive(false);
			loadingIcon.SetActive(false);
			ShowFbButtons(false);
			gcFriendsOnlyButton.SetActive(false);
		}
	}

	public void ShowAchievementsPanel() {
		// Runs even when Share is already open, so no leaderboard handlers stay attached.
		Unsubscribe();
		if (!Share.activeSelf) {
			isLoading = false;
			loadingIcon.SetActive(false);
			errorMessageObj.SetActive(false);
			logInFBMessage.SetActive(true);
			Share.SetActive(true);
			FBLeaderboard.SetActive(false);
			GCLeaderboard.SetActive(false);
			leaderboardManager.ShowAchievements();

		}
	}
	#endregion ButtonsCallback

	/// <summary>
	/// Opens on the Facebook tab. Handlers are subscribed here directly, because
	/// ShowFBLeaderboardPanel returns early once FBLeaderboard is active.
	/// </summary>
	void OnEnable() {
		leaderboardManager.ClearAll();

		loadingIcon.SetActive(false);

		errorMessageObj.SetActive(false);

		Share.SetActive(false);
		FBLeaderboard.SetActive(true);
		GCLeaderboard.SetActive(false);
		fbLoginButton.SetActive(false);

		SocialManager.Instance.facebookManager.OnLoadedScoresProfiles += OnLoadingComplete;
		SocialManager.Instance.facebookManager.OnLoadedScoresProfiles += leaderboardManager.LoadLeaderboardData;
		SocialManager.Instance.facebookManager.OnFBLoggedIn += OnFBLoggedIn;
		SocialManager.Instance.facebookManager.OnTimedOut += OnFacebookTimedOut;

		LoadFBLeaderboardPanel();
	}

	void OnDisable() {
		Unsubscribe();
	}

	/// <summary>
	/// Facebook gave no answer in time: show the error along with the login button so the player
	/// can retry.
	/// </summary>
	void OnFacebookTimedOut(string callbackThatTimedOut) {
		leaderboardManager.ClearAll();
		ShowFbButtons(false);
		errorMessageObj.SetActive(true);
		logInFBMessage.SetActive(false);
		logInGCmessage.SetActive(false);
		loadingIcon.SetActive(false);
		fbLoginButton.SetActive(true);
		isLoading = false;
    }
	void OnGamecenterTimedOut(string callbackThatTimedOut) {
		errorMessageObj.SetActive(true);
		logInGCmessage.SetActive(false);
		leaderboardManager.ClearAll();
		loadingIcon.SetActive(false);
		gcFriendsOnlyButton.SetActive(false);
		isLoading = false;

	}

	void CleanPanelForTimeoutMessage() {
		leaderboardManager.ClearAll();
		loadingIcon.SetActive(false);
	}

	public void SetErrorMessage(string s) {
		errorMessageObj.GetComponent<UILabel>().text = s;
	}

	public void ShowFbButtons(bool val) {
		inviteButton.SetActive(val);
		recommendButton.SetActive(val);
	}

	public void SetFriendsOnlyToggle(bool val) {
		friendsOnlyForGameCenter.SetToggle(val);
	}

	/// <summary>
	/// When val is true, shows the Facebook buttons and loading icon and hides the login button;
	/// false does the reverse.
	/// </summary>
	public void OnFBLoggedIn(bool val) {
		loadingIcon.SetActive(val);
		errorMessageObj.SetActive(false);
		ShowFbButtons(val);
		fbLoginButton.SetActive(!val);
		isLoading = false;
	}

	void OnLoadingComplete(List<LeaderboardProfile> scorers) {
		loadingIcon.SetActive(false);
		isLoading = false;
	}

	/// <summary>
	/// Detaches this panel from both networks; tab switches and OnDisable call it before any new
	/// subscriptions.
	/// </summary>
	void Unsubscribe() {
		SocialManager.Instance.facebookManager.OnLoadedScoresProfiles -= OnLoadingComplete;
		SocialManager.Instance.facebookManager.OnLoadedScoresProfiles -= leaderboardManager.LoadLeaderboardData;
		SocialManager.Instance.facebookManager.OnFBLoggedIn -= OnFBLoggedIn;
		SocialManager.Instance.facebookManager.OnTimedOut -= OnFacebookTimedOut;

		
		SocialManager.Instance.socialNetwork.OnLoadedScoresProfiles -= leaderboardManager.LoadLeaderboardData;
		SocialManager.Instance.socialNetwork.OnLoadedScoresProfiles -= OnLoadingComplete;
		SocialManager.Instance.socialNetwork.OnTimedOut -= OnGamecenterTimedOut;
	}

	public bool IsLoading() {
		return isLoading;
	}

	/// <summary>
	/// On regaining focus, waits two seconds, then reloads the Facebook tab if it is showing.
	/// </summary>
	private void OnApplicationFocus(bool focusStatus) 
	{
		if (focusStatus) 
		{
			StartCoroutine(WaitAndRefreshFacebook());
		}
	}

	private IEnumerator WaitAndRefreshFacebook() {

		yield return new WaitForSeconds(2.0f);
		Debug.Log("\n ## trying to refresh facebook, `cause of ios9 bug. \n");
		if (FBLeaderboard.activeSelf)
		{
			LoadFBLeaderboardPanel();
		}
	}
}
