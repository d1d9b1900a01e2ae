/*
 * On click, shows either the weapons list or the shield list and hides the other, then logs a
 * matching GameAnalytics design event; any listType other than weapons takes the shield branch.
 */
using UnityEngine;
using GameAnalyticsSDK;

public class GearSwitchButton : MonoBehaviour
{
	public GameObject shieldScrollList;
	public GameObject weaponsScrollList;
	
	public TypeOfList listType;
	
	public enum TypeOfList
	{
		
	weapons,
	gear
	
	}
	
	void OnClick ()
	{
		if (listType == TypeOfList.weapons) {
			NGUITools.SetActive (shieldScrollList, false);
			NGUITools.SetActive (weaponsScrollList, true);
			GameAnalytics.NewDesignEvent ("ui:characters:weapons");
		} else {
			NGUITools.SetActive (weaponsScrollList, false);
			NGUITools.SetActive (shieldScrollList, true);
			GameAnalytics.NewDesignEvent ("ui:characters:skins");
		}
	}
}
