/*
 * When the menu is enabled, slides a reward button from initialPosition to targetPosition, but
 * only if the tutorial is done, potions were gifted, a video-ad provider exists and the network is
 * reachable. Otherwise the button stays at initialPosition. A click slides it back and turns on a
 * click blocker for inputLockDuration seconds.
 */
using UnityEngine;
using System.Collections;

public class MainMenuAds : MonoBehaviour
{
	public GameObject rewardObject;
	public Vector3 targetPosition;
	public Vector3 initialPosition;
	public float translationTime = 1;
	public float delay = 1;
	public LeanTweenType easeType;
	public float inputLockDuration = 1.5f;
	public FreeCoinWatchAd freeCoinWatchAd;
	public GameObject clickBlocker;
	private IVideoAds videoAdvertiser;

	void OnEnable()
	{
		clickBlocker.SetActive(false);
		PopInChestButton();
	}

	public void PopInChestButton()
	{
		// The button is put back at its start first, so each call slides it in from the same
		// place.
		rewardObject.transform.localPosition = initialPosition;
		if (StatsManager.GetStat("TutorialDone") == 1 && StatsManager.GetStat("GiftedPotions") == 1)
		{
			if (AdvertisementManager.Instance.GetVideoAdsProvider() == null)
			{
				return;
			}

			if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				return;
			}

			if (clickBlocker.activeSelf)
			{
				clickBlocker.SetActive(false);
			}
			LeanTween.moveLocal(rewardObject, targetPosition, translationTime).setEase(easeType).setDelay(delay);
		}
	}

	private void Hide()
	{
		LeanTween.moveLocal(rewardObject, initialPosition, translationTime).setEase(easeType).setDelay(delay);
	}

	void OnClick()
	{
		StartCoroutine(DisableInput());
		Hide();
	}

	/// <summary>
	/// The blocker is switched on right away and off again after the wait, so clicks made during
	/// the slide-out are absorbed.
	/// </summary>
	private IEnumerator DisableInput()
	{
		clickBlocker.SetActive(true);
		yield return new WaitForSeconds(inputLockDuration);
		clickBlocker.SetActive(false);
	}
}
