/*
 * Activates only the icons whose TokenIcon stat equals the given name and deactivates the rest.
 * Each icon needs a TokenIcon component.
 */
using UnityEngine;

public class TokenIconController : MonoBehaviour
{
	public GameObject[] icons;
	
	public void SetTokenIcon (string statName)
	{
		for (int i = 0; i < icons.Length; i++) {
			if (icons [i].GetComponent<TokenIcon> ().IconStat.Equals (statName)) {
				icons [i].SetActive (true);
			} else {
				icons [i].SetActive (false);
			}
		}
	}
}
