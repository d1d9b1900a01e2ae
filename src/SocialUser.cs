/*
 * One leaderboard row's view: name and score labels, an avatar texture, and normal and special
 * backgrounds that LeaderboardManager toggles.
 */
using UnityEngine;
using Beebyte.Obfuscator;

public class SocialUser : MonoBehaviour {
	public GameObject specialBackground;
	public GameObject background;
	public UILabel nameGO;
	public UITexture picMaterial;
	public UILabel score;

	public void SetName(string s) {
		nameGO.text = s;
	}

	public void SetScore(string s) {
		score.text = s;
	}

	public string GetName() {
		return nameGO.text;
	}

	public string GetScore() {
		return score.text;
	}

	public void SetPicture(Texture2D texture) {
		picMaterial.mainTexture = texture;
	}
}
