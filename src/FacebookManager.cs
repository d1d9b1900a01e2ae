/*
 * Wraps the Facebook Unity SDK for a game: setup, a two-step login, a permission check, reading
 * and posting the player's score, and loading a friends' leaderboard with profile pictures.
 * Control passes through chained callbacks: a login ends in LoginCallback, which queries
 * permissions, and when both are granted the stored score and the profile are fetched. A
 * leaderboard load goes from RefreshLeaderboard or PushScore through ScoresCallback to
 * LoadFriends, which starts one picture coroutine per entry. IncreaseLoadedPictures raises
 * OnLoadedScoresProfiles once every picture has been counted. A single coroutine field holds the
 * current timeout watcher, which each stage stops and replaces, and results reach other code only
 * through the public events.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Facebook.MiniJSON;
using Facebook.Unity;
using SimpleJSON;

public class FacebookManager : MonoBehaviour
{
	/// <summary>
	/// Names the stage a timeout belongs to; CheckIfTimedOut passes its ToString() text to
	/// OnTimedOut.
	/// </summary>
	public enum CallbacksTimeOut
	{
		LoginCallback,
		CheckPermissionsCallback,
		RetrieveUserScoreCallback,
		PushScoresCallback,
		ScoresCallback,
		LoadingPictures

	}
	private const string DATA = "data";
	private const string PERMISSION = "permission";
	private const string STATUS = "status";
	/// <summary>
	/// The quote marks belong in the value because these are compared with the ToString() form of
	/// SimpleJSON nodes, which includes quotes for string values.
	/// </summary>
	private const string PUBLISH_ACTIONS = "\"publish_actions\"";
	private const string USER_FRIENDS = "\"user_friends\"";
	private const string GRANTED = "\"granted\"";
	private const string SCORES = "scores";
	private const string FIRST_NAME = "first_name";
	private const string USER = "user";
	private const string ID = "id";
	private const string NAME = "name";
	private const string SCORE = "score";
	private const string ME_PERMISSIONS = "/me/permissions";
	/// <summary>
	/// Asks for the user's id and first name plus up to 40 friends; APICallback reads only
	/// first_name from the reply.
	/// </summary>
	private const string API_CALLBACK_STRING = "/me?fields=id,first_name,friends.limit(40).fields(first_name,id)";
	private const string SCORES_CALLBACK_STRING = "/app/scores?fields=score,user.limit(40)";
	private const string REFRESH_SCORES_CALLBACK_STRING = "/app/scores?fields=score,user.limit(50)";
	private const string HTTP_GRAPH_FACEBOOK = "https://graph.facebook.com/";
	private const string PICTURE_TYPE_LARGE = "/picture?type=large";
	private const string ME_SCORES = "/me/scores";
	private const string IXVIREN_RUN = "Ixviren Run";
	private const string S_FB_POST_ON_WALL_MESSAGE = "S_FB_POST_ON_WALL_MESSAGE";
	private const string S_FB_SHARE_TITLE = "S_FB_SHARE_TITLE";
	private const string S_FB_INVITE_MESSAGE = "S_FB_INVITE_MESSAGE";
	private const string FACEBOOK_PERMISSIONS_MISSING = "FACEBOOK_PERMISSIONS_MISSING";
	private const string OUPS_KEY = "OUPS_KEY";
	/// <summary>
	/// Delay CheckIfTimedOut waits before raising OnTimedOut, unless the watched stage stops it
	/// first.
	/// </summary>
	public float secondsToWaitForResponse = 10f;
	private bool isLoadingScores = false;
	private bool isPushingScore = false;
	private string readPermissionsScope = "user_friends";
	private string publishPermissionsScope = "publish_actions";
	/// <summary>
	/// Compared with the count of matching granted entries in CheckPermissionsCallback.
	/// </summary>
	private int permissionsNumber = 2;
	private List<string> readPermissionsList = new List<string>(){"user_friends"};
	private List<string> publishPermissionsList = new List<string>(){"publish_actions"};
	private int maxRecipients = 50;
	Dictionary<string, Texture2D> pictures = new Dictionary<string, Texture2D>();
	/// <summary>
	/// Each event starts with an empty handler, so it can be raised without a null check even when
	/// nothing has subscribed.
	/// </summary>
	public event Action<List<LeaderboardProfile>> OnLoadedScoresProfiles = (a)=>{};
	public event Action<bool> OnFBLoggedIn = (a)=>{};
	public event Action<string> OnTimedOut = (a)=>{};
	public event Action<string> OnError = (a)=>{};
	public event Action<int> ReadyToSyncScore = (a)=>{};
	public event Action<string> OnAddedFriend = (a)=>{};
	public event Action OnFacebookPermissionsMissing = ()=>{};
	static bool timedOut = false;
	/// <summary>
	/// Stays 0 until a read, and becomes -1 when Facebook holds no score for the player; PushScore
	/// compares new scores against it.
	/// </summary>
	int playerScoreFromFB = 0;
	public string FeedLinkToGamePage;
	public string FeedActionLinkToGamePage;
	public string FeedLinkToImage;
	/// <summary>
	/// Together with totalPictures, counts finished picture loads against the entries of the
	/// current leaderboard.
	/// </summary>
	int loadedPictures;
	int totalPictures;
	List<LeaderboardProfile> ScoresProfiles;
	Dictionary<string, string> profile;
	List<object>  friends;
	Dictionary<string, object> scores;
	/// <summary>
	/// Holds the one timeout watcher that StopTimeoutCoroutine can cancel; each stage stores its
	/// watcher here.
	/// </summary>
	IEnumerator coroutine;
	/// <summary>
	/// Stored by LogUserIn and invoked by LoginCallback once the user is logged in.
	/// </summary>
	Action loginCallback;

	/// <summary>
	/// Static, so the name outlives this component; it stays "Guest" until APICallback reads a
	/// first name.
	/// </summary>
	private static string userName = "Guest";

	void Start ()
	{
		// Stays disabled until SetInit runs, either as the FB.Init callback or directly when the
		// SDK was already set up.
		enabled = false;
		timedOut = false;
		if (!FB.IsInitialized) {
			FB.Init (SetInit, OnHideUnity);
		} else {
			SetInit();
		}
	}

	void SetInit(){
		enabled = true;
		if(FB.IsInitialized)
		{
			FB.ActivateApp();
		}


		// An existing session goes through the same post-login path, with a null result meaning
		// there is no error to report.
		if (FB.IsLoggedIn) {
			LoginCallback(null);
		}
	}
	
	
	/// <summary>
	/// The SDK calls this when its UI covers or uncovers the game; a near-zero time scale almost
	/// freezes time-driven gameplay while hidden, and 1 restores normal speed.
	/// </summary>
	private void OnHideUnity(bool isGameShown)
	{
		if (!isGameShown)
		{
			Time.timeScale = .0001f;
		}
		else
		{
			Time.timeScale = 1;
		}
	}

	void LoginCallback(ILoginResult result)
	{

		// The result is null when SetInit calls this for an existing session.
		if (result != null){
			if(result.Error != null) {
				OnError(result.Error);
				return;
			}
		}
		// Raised before any permission check, so listeners learn the login state even when
		// permissions later prove to be missing.
		OnFBLoggedIn(FB.IsLoggedIn);
		if (FB.IsLoggedIn) {
			if (loginCallback != null)
				loginCallback();
			FB.API(ME_PERMISSIONS,HttpMethod.GET,CheckPermissionsCallback);
		}
	}

	void CheckPermissionsCallback(IGraphResult result){
		if(result.Error != null) {
			OnError(result.Error);
			return;
		}
		StopTimeoutCoroutine();
		bool allPermissionsGiven;
		// The /me/permissions reply holds a data array with one entry per permission and its
		// status.
		JSONNode data = JSON.Parse(result.RawResult);
		int matches = 0;
		for(int i = 0; i < data[DATA].AsArray.Count;i++){
			if((data[DATA][i][PERMISSION].ToString().Equals(PUBLISH_ACTIONS) || data[DATA][i][PERMISSION].ToString().Equals(USER_FRIENDS)) && data[DATA][i][STATUS].ToString().Equals(GRANTED))
				matches++;
		}
		// Every granted entry naming one of the two permissions is counted, so this holds only when
		// the two are found granted exactly twice in total.
		allPermissionsGiven = matches == permissionsNumber;
		if(allPermissionsGiven){
			// Only the score request is watched by a timeout; the profile request runs without
			// one.
			coroutine = CheckIfTimedOut(CallbacksTimeOut.RetrieveUserScoreCallback);
			StartCoroutine(coroutine);
			FB.API(ME_SCORES, HttpMethod.GET, RetrieveUserScoreCallback);
			FB.API(API_CALLBACK_STRING, HttpMethod.GET, APICallback);
		}else{
			// Missing permissions end the session instead of letting it continue without them.
			FB.LogOut();
			OnFacebookPermissionsMissing();
		}
	}
	
	void APICallback(IGraphResult result)
	{
		if(result.Error != null) {
			OnError(result.Error);
			return;
		}
		profile = Util.DeserializeJSONProfile(result.RawResult);
		userName = profile[FIRST_NAME];

	}
	
	void RetrieveUserScoreCallback(IGraphResult result)
	{
		if(result.Error != null) {
			OnError(result.Error);
			return;
		} 
		StopTimeoutCoroutine();
		List<object> scores = Util.DeserializeScores(result.RawResult);
		// With an empty list the score becomes -1, so PushScore will then post any score of 0 or
		// more.
		if(scores.Count == 0){
			playerScoreFromFB = -1;
		}else{
			Dictionary<string, object> data = (Dictionary<string, object>) scores[0];
			// Only the first entry is read, and its score is converted through its string form.
			playerScoreFromFB = Convert.ToInt32(data[SCORE].ToString());
		}
		ReadyToSyncScore(playerScoreFromFB);
	}

	void ScoresCallback(IGraphResult result)
	{
		// The timeout watcher is switched to the picture stage before the error is checked.
		StopTimeoutCoroutine();
		isLoadingScores = false;
		coroutine = CheckIfTimedOut(CallbacksTimeOut.LoadingPictures);
		StartCoroutine(coroutine);
		if(result.Error != null) {
			OnError(result.Error);
			return;
		} 
		LoadFriends(result);
	}

	public void RefreshLeaderboard(){
		// Stopping the current watcher first leaves only the leaderboard request's timeout
		// tracked.
		StopTimeoutCoroutine();
		isLoadingScores = true;
		coroutine = CheckIfTimedOut(CallbacksTimeOut.ScoresCallback);
		StartCoroutine(coroutine);
		FB.API(SCORES_CALLBACK_STRING, HttpMethod.GET, ScoresCallback);
	}
	
	private void LoadFriends(IResult result){
		loadedPictures = 0;
		List<object> entries = Util.DeserializeScores(result.RawResult);
		// Profiles are built in reply order with no picture yet; LoadPicture coroutines fill the
		// pictures in and may finish in any order.
		ScoresProfiles = new List<LeaderboardProfile>();
		totalPictures = entries.Count;
		int profileIndex = 0;
		foreach (object e in entries){
			var entry = (Dictionary<string, object>)e;
			var user = (Dictionary<string,object>)entry[USER]; 
			// Keeps the first word of the name plus a newline, so "A B" becomes "A\n".
			string userName = ((string) user[NAME]).Split(' ')[0] + '\n';
			if(AppProtection.appIsCracked)
				userName = "NOT A CHEATER";
			int score = Convert.ToInt32(entry[SCORE].ToString());
			string userId = user[ID].ToString();
			ScoresProfiles.Add(new LeaderboardProfile(userName, score, userId, null));
			
			// profileIndex is this profile's index in ScoresProfiles, and LoadPicture uses it to attach
			// the texture to the right entry.
			StartCoroutine(LoadPicture(userId, profileIndex));
			profileIndex++;
		}
	}

	public void LogUserIn(Action callback = null)
	{
		// The callback is kept for LoginCallback, and any current session is logged out so the
		// two-step login starts fresh.
		loginCallback = callback;
		FB.LogOut();
		StopTimeoutCoroutine();
		FB.LogInWithReadPermissions (readPermissionsList, LogWithReadPermissionsCallback);
	}

	void LogWithReadPermissionsCallback(ILoginResult result)
	{
		if(result.Error != null) {
			OnError(result.Error);
			return;
		} else{
			// Publish permissions are requested only after the read-permission login succeeds.
			StartCoroutine(WaitAndLoginWithPublishPermissions());
		}
	}

	IEnumerator WaitAndLoginWithPublishPermissions(){
		// Pauses for just over a second between the two login requests.
		yield return new WaitForSeconds(1.05f);
		FB.LogInWithPublishPermissions (publishPermissionsList, LoginCallback);
	}

	public void InviteFriends()
	{
		// Without a network connection, this returns without calling the SDK.
		if(Application.internetReachability == NetworkReachability.NotReachable)
			return;
		
		// Invites at most maxRecipients (50) people; the raw text of the reply is passed to
		// OnAddedFriend.
		FB.AppRequest(
			Localization.Get(S_FB_INVITE_MESSAGE),
			null,
			null,
			null,
			maxRecipients,
			String.Empty,
			Localization.Get(S_FB_SHARE_TITLE),
			AppRequestCallback
			);
	}

	void AppRequestCallback(IAppRequestResult response){
		OnAddedFriend(response.RawResult);
	}

	public void PostOnWall()
	{
		if(Application.internetReachability == NetworkReachability.NotReachable)
			return;

		// new Uri throws when the configured string is null or not an absolute URL, so
		// FeedLinkToGamePage and FeedLinkToImage must be set before sharing.
		Uri linkUrl = new Uri(FeedLinkToGamePage);
		Uri mediaUrl = new Uri(FeedLinkToImage);

		FB.ShareLink(
			linkUrl,
			Localization.Get(S_FB_SHARE_TITLE),
			Localization.Get(S_FB_POST_ON_WALL_MESSAGE),
			mediaUrl,
			null); //Give a json payload for deep linking
	}

	public void Brag (string text, string pic)
	{
		if(AppProtection.appIsCracked){
			Application.OpenURL("https://www.youtube.com/watch?v=dQw4w9WgXcQ&nohtml5=False");
			return;
		}
		if(Application.internetReachability == NetworkReachability.NotReachable)
			return;

		Uri linkUrl = new Uri(FeedLinkToGamePage);
		// The image address is pic appended to URLBuilders.ServicesURL.
		Uri mediaUrl = new Uri(URLBuilders.ServicesURL + pic);
		
		FB.ShareLink(
			linkUrl,
			Localization.Get(S_FB_SHARE_TITLE),
			text,
			mediaUrl,
			null); //Give a json payload for deep linking
	}


	public void PushScore(int score)
	{
		if(FB.IsLoggedIn){
			if(AppProtection.appIsCracked)
				return;
			// Posts only when the score beats the last one read from or posted to Facebook.
			if(playerScoreFromFB < score){
				isPushingScore = true;
				Dictionary<string, string> scoreData = new Dictionary<string, string>();
				scoreData[SCORE] = score.ToString();
				coroutine = CheckIfTimedOut(CallbacksTimeOut.PushScoresCallback);
				StartCoroutine(coroutine);
				// The callback stops the push watcher and records the score only on success. In
				// either case it then reloads the top 50 scores through ScoresCallback, so the
				// leaderboard refreshes even after a failed post.
				FB.API(ME_SCORES, HttpMethod.POST, r => {
					StopTimeoutCoroutine();
					if(r.Error == null)
						playerScoreFromFB = score;
					coroutine = CheckIfTimedOut(CallbacksTimeOut.ScoresCallback);
					StartCoroutine(coroutine);
					FB.API(REFRESH_SCORES_CALLBACK_STRING, HttpMethod.GET, ScoresCallback);
					isPushingScore = false;
				}, scoreData);
			}
		}
	}



	public bool IsLoadingScores()
	{
		return isLoadingScores;
	}
	
	public bool IsPushingScore()
	{
		return isPushingScore;
	}
	
	/// <summary>
	/// Returns the logged-in user's picture when a leaderboard load has cached it, or a new 1x1
	/// texture otherwise.
	/// </summary>
	public Texture2D GetUserPicture()
	{

		if(pictures.ContainsKey(GetUserId()))
			return pictures[GetUserId()];
		else return new Texture2D(1,1);
	}
	
	public string GetUserId()
	{
		// Reads the id from the SDK's current access token.
		return AccessToken.CurrentAccessToken.UserId;
	}
	
	public string GetUserName()
	{
		return userName;
	}
	
	public int GetUserScore()
	{
		return playerScoreFromFB;
	}
	
	public bool IsLoggedIn()
	{
		return FB.IsLoggedIn;
	}
	
	public List<LeaderboardProfile> GetProfiles()
	{
		return ScoresProfiles;
	}

	/// <summary>
	/// A cached picture is reused after one frame. Otherwise two requests run: the first asks the
	/// Graph API for a 128x128 picture with redirect=false and gets JSON whose data.url holds the
	/// image address, and the second downloads that image. Either way the texture goes to
	/// ScoresProfiles[cursor] and is counted.
	/// </summary>
	IEnumerator LoadPicture(string id, int cursor)
	{
		if(pictures.ContainsKey(id)){
			// Yielding before attaching keeps the cached case asynchronous, like the download
			// case.
			yield return 0;
			ScoresProfiles[cursor].pic = pictures[id];
			IncreaseLoadedPictures();
		}else{
			string url = string.Format("https://graph.facebook.com/{0}/picture?redirect=false&width=128&height=128", id);
			
			WWW loader = new WWW(url);
			yield return loader;
			
			if (loader.error == null) {
				Dictionary<string, object> response = Json.Deserialize(loader.text) as Dictionary<string, object>;
				Dictionary<string, object> data = response[DATA] as Dictionary<string, object>;
				string bigUrl = data["url"] as string;
				WWW newLoader = new WWW(bigUrl);
				yield return newLoader;
				// The cache is keyed by user id and kept across leaderboard loads, so later
				// refreshes skip the downloads.
				if(!(pictures.ContainsKey(id)))
					pictures.Add(id, newLoader.texture);
				else{
					pictures[id] = newLoader.texture;
				}
				ScoresProfiles[cursor].pic = pictures[id];
				IncreaseLoadedPictures();
			}
		}
	}
	
	void IncreaseLoadedPictures()
	{
		loadedPictures++;
		// With 5 entries, OnLoadedScoresProfiles fires when the fifth picture is counted, and only
		// if the user is still logged in.
		if(loadedPictures == totalPictures){
			StopTimeoutCoroutine();
			if(FB.IsLoggedIn)
				OnLoadedScoresProfiles(ScoresProfiles);
		}
	}

	/// <summary>
	/// Raises OnTimedOut after the delay unless it is stopped first; it does not cancel the request
	/// it watches.
	/// </summary>
	private IEnumerator CheckIfTimedOut(CallbacksTimeOut callback){
		yield return new WaitForSeconds(secondsToWaitForResponse);
		OnTimedOut(callback.ToString());
	}

	private void StopTimeoutCoroutine(){
		if(coroutine != null){
			StopCoroutine(coroutine);
		}
	}
}
