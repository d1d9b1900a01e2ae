/*
 * Row variant adding a loading icon, an invite button and background transparency.
 */
using UnityEngine;
using Beebyte.Obfuscator;

public class SocialUserForDeathScreen : SocialUser {
	public GameObject loadingIcon;
	public GameObject inviteButton;

	public void SetBackgroundAlpha(float val) {
		background.GetComponent<UISprite>().alpha = val;
	}
}
