using System;
using UnityEngine;

public class HeroSyncStatus : MonoBehaviour
{
	public GameObject lockedHero;
	public GameObject unlockedHero;
	
	public void SetLocked(string status)
	{
		// The string "0" means locked; any other value shows the unlocked hero.
		bool isLocked = status.Equals("0");
		lockedHero.SetActive(isLocked);
		unlockedHero.SetActive(!isLocked);
	}
}
