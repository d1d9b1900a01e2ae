/*
 * Posts a high-score brag through the Facebook manager when clicked. It builds the picture file
 * name from the stable hashes of three names: the active hero, the first child of its weapon
 * socket and the first child of its shield socket.
 */
using System;
using UnityEngine;

public class BragWithHighScoreButton : MonoBehaviour
{
	private string text;
	
	private void OnClick()
	{
		string characterName = HeroManager.Instance.charactersHolder.GetComponentInChildren<HeroInfo>().gameObject.name;

		// Keeps only the text before the first '(', so "Sword(Clone)" becomes "Sword".
		string weaponName = HeroManager.Instance.charactersHolder.GetComponentInChildren<HeroInfo>().weaponSocket.GetChild(0).name.Split(new char[] { '(' })[0];

		string shieldName = HeroManager.Instance.charactersHolder.GetComponentInChildren<HeroInfo>().shieldSocket.GetChild(0).name.Split(new char[] { '(' })[0];

		string pictureName = characterName.StableHashCode().ToString() + weaponName.StableHashCode().ToString() + shieldName.StableHashCode().ToString() + ".png";

		Debug.Log(pictureName);

		text = Localization.Get("S_SHARE_FACEBOOK");
		text = string.Format(text, StatsManager.GetStat("Highscore").ToString());

		SocialManager.Instance.facebookManager.Brag(text, pictureName);
	}
}
