using System;
using UnityEngine;

public class HeroSyncStatus : MonoBehaviour
{
	public GameObject lockedHero;
	public GameObject unlockedHero;
	
	public void SetLocked(string x)
	{
		// The string "0" means locked; any other value shows the unlocked hero.
		bool isLocked = x.Equals("0");
		lockedHero.SetActive(isLocked);
		unlockedHero.SetActive(!isLocked);
	}
}
