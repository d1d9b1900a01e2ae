/*
 * On enable, shows the video-revive option and the big frame only when a video ad provider exists,
 * an ad is ready and the session's video revive stat is 0. Otherwise it shows just the small
 * frame.
 */
using UnityEngine;

public class ReviveWithVideo : MonoBehaviour {
	public GameObject ReviveWithVideoHolder;

	public GameObject frameBig;
	public GameObject frameSmall;

	void OnEnable() {
		ReviveWithVideoHolder.SetActive(false);
		frameBig.SetActive(false);
		frameSmall.SetActive(true);

		if (AdvertisementManager.Instance.GetVideoAdsProvider() != null) {
			if (AdvertisementManager.Instance.GetVideoAdsProvider().IsAdReady() && StatsManager.GetStat("VideoRevives-SESSION") == 0) {
				ReviveWithVideoHolder.SetActive(true);
				frameBig.SetActive(true);
				frameSmall.SetActive(false);
			} 
		}
	}
}
