/*
 * On click, sets the title to the localized heroes text, hides the weapons and shield lists, shows
 * the character list and logs a design event.
 */
using UnityEngine;
using GameAnalyticsSDK;

public class HeroesButton : MonoBehaviour
{
	public UILabel title;
	public GameObject character;
	public GameObject shieldScrollList;
	public GameObject characterScrollList;
	public GameObject weaponsScrollList;
	
	void OnClick ()
	{
		title.text = Localization.Get ("HEROES_KEY");
                
		NGUITools.SetActive (weaponsScrollList, false);
		NGUITools.SetActive (shieldScrollList, false);
		NGUITools.SetActive (characterScrollList, true);
		GameAnalytics.NewDesignEvent ("ui:characters:heroes");
	}
}
