/*
 * Shows the friends leaderboard panel and sets its title, both on click and whenever the object is
 * enabled.
 */
using UnityEngine;

public class ButtonShowFBLeaderboard : MonoBehaviour
{
	public UILabel panelTitle;
	void OnEnable()
	{
		OnClick();
	}
	void OnClick()
	{
		SocialPanel.Instance().ShowFBLeaderboardPanel();
		panelTitle.text = Localization.Get("S_FRIENDS");
	}


}
