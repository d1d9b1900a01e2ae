/*
 * Clicking this object asks the Facebook manager to post on the wall.
 */
using UnityEngine;

public class PostOnWallButton : MonoBehaviour {
	void OnClick() {
		SocialManager.Instance.facebookManager.PostOnWall();
	}
}
