/*
 * Drives the end-screen friends list. On enable it hides the list and subscribes to Facebook
 * manager events. When online and logged in, it also shows placeholders and waits for any score
 * push to end before refreshing the leaderboard. Loaded profiles go straight to the competition
 * list, a login fills placeholders, and a timeout hides the list.
 */
using UnityEngine;
using System.Collections;

public class EndScreenController : MonoBehaviour {
	public GameObject facebookButton;
	public GameObject errorMessageObj;
	public RippleSuggestion buttonRipple;
	public EndScreenCompetitionList competitionList;

	private static EndScreenController instance;
	private float waitIntervalForScorePush = 0.5f;
	public static EndScreenController Instance
	{
		get { return instance; }
	}
	
	
	void Start(){
		instance = this;
	}

	void OnEnable()
	{
		competitionList.HideList();
		errorMessageObj.SetActive(false);
		// Each subscription here is removed in OnDisable, so handlers do not pile up across
		// repeated enables.
		SocialManager.Instance.facebookManager.OnLoadedScoresProfiles += competitionList.ShowTop3Friends;
		SocialManager.Instance.facebookManager.OnFBLoggedIn += StartLoadingAfterLoggingIn;
		SocialManager.Instance.facebookManager.OnTimedOut += OnTimedOut;

		if(Application.internetReachability != NetworkReachability.NotReachable)
		{
			HandleFacebook();
		}
		else
		{
			ShowNoInternet();
		}
	}

	private void HandleFacebook()
	{
		if(SocialManager.Instance.facebookManager.IsLoggedIn())
		{
			facebookButton.SetActive(false);
			competitionList.SetDefaultData();
			if(gameObject.activeSelf)
				StartCoroutine(WaitForNewScoreAndUpdate());
		}
		else
		{
			facebookButton.SetActive(true);
			errorMessageObj.SetActive(false);
		}
	}

	/// <summary>
	/// Polls every waitIntervalForScorePush seconds (0.5 by default), starting a fresh coroutine
	/// while a score push is still running. The leaderboard refresh happens only once the push has
	/// ended.
	/// </summary>
	IEnumerator WaitForNewScoreAndUpdate()
	{
		yield return new WaitForSeconds(waitIntervalForScorePush);
		if(SocialManager.Instance.facebookManager.IsPushingScore())
		{
			StartCoroutine(WaitForNewScoreAndUpdate());
		}
		else
		{
			SocialManager.Instance.facebookManager.RefreshLeaderboard();
		}
	}

	public void HideFriendsList()
	{
		competitionList.HideList();
		facebookButton.SetActive(true);
	}

	private void ShowNoInternet()
	{
		competitionList.HideList();
		// The error message shows only while the login button is hidden.
		if (!facebookButton.activeSelf)
		{
			errorMessageObj.SetActive(true);
		}
	}

	private void OnTimedOut(string callbackThatTimedOut)
	{
		HideFriendsList();
	}

	public void SetErrorMessage(string s)
	{
		errorMessageObj.GetComponent<UILabel>().text = s;
	}

	private void StartLoadingAfterLoggingIn(bool loggedIn)
	{
		if(loggedIn)
		{
			facebookButton.SetActive(false);
			competitionList.SetDefaultData();
		}

	}

	void OnDisable()
	{
		SocialManager.Instance.facebookManager.OnLoadedScoresProfiles -= competitionList.ShowTop3Friends;
		SocialManager.Instance.facebookManager.OnFBLoggedIn -= StartLoadingAfterLoggingIn;
		SocialManager.Instance.facebookManager.OnTimedOut -= OnTimedOut;
	}
	
}
