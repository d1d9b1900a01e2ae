/*
 * Clicking this object also asks the Facebook manager to invite friends.
 */
using UnityEngine;

public class InvitePlayersButton : MonoBehaviour {
	void OnClick() {
		SocialManager.Instance.facebookManager.InviteFriends();
	}
}
