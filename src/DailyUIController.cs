/*
 * Shows either the online or the offline view of the daily screen based on network reachability.
 * It refreshes on enable and whenever ChallengeManager raises OnRefreshedDaily while enabled.
 */
using UnityEngine;

public class DailyUIController : MonoBehaviour 
{
    public GameObject hasInternets;
    public GameObject noInternet;

	void OnEnable()
	{
		ChallengeManager.OnRefreshedDaily += RefreshUI;

		ChallengeManager.Instance.RefreshDaily();
		RefreshUI();
	}

	void RefreshUI()
	{
		noInternet.SetActive(false);
		hasInternets.SetActive(false);

		bool noInternets = Application.internetReachability == NetworkReachability.NotReachable;


		noInternet.SetActive(noInternets);
		hasInternets.SetActive(!noInternets);
	}

	void OnDisable()
	{
		ChallengeManager.OnRefreshedDaily -= RefreshUI;		
	}
}
