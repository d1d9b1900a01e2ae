/*
 * Clicking this object asks the Facebook manager to invite friends.
 */
using UnityEngine;

public class InviteFacebookFriend : MonoBehaviour {
	void OnClick() {
		SocialManager.Instance.facebookManager.InviteFriends();
	}
}
