/*
 * Each frame, fills this sprite to the video ad cooldown percentage.
 */
using UnityEngine;

public class WatchAdCooldown : MonoBehaviour
{
	UISprite thisSprite;
	
	void OnEnable ()
	{
		thisSprite = GetComponent<UISprite> ();
	}
	
	void Update ()
	{
		thisSprite.fillAmount = VideoAdsCooldown.Instance.CooldownPercent;
	}
}
