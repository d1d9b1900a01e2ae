/*
 * On click, shows the GC leaderboard panel and sets the panel title to its localized text.
 */
using UnityEngine;

public class ButtonShowGCLeaderboard : MonoBehaviour {

	public UILabel panelTitle;
	public GameObject friendsOnlyToggle;
	
	void OnClick()
	{
		SocialPanel.Instance().ShowGCLeadeboardPanel();
		panelTitle.text = Localization.Get("S_LEADERBOARD_GC");
	}
	
}
