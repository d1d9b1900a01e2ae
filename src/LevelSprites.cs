/*
 * Colors a row of level sprites filled up to the player's level and lights only that level's glow,
 * or every glow when the level is 4.
 */
using UnityEngine;

public class LevelSprites : MonoBehaviour {

	public UISprite[] theSprites;
	public UISprite[] theGlows;

	public Color32 filledColor;
	public Color32 emptyColor;

	public int currentLevel = -1;

	public void FillLevel(int playersLevel){
		currentLevel = playersLevel;

		for (int i = 0; i < theSprites.Length; i++) {
			Color32 newColor;
			if(i <= currentLevel){
				newColor = filledColor;
			}else{
				newColor = emptyColor;
			}
			
			// theGlows is indexed alongside theSprites, so it needs at least as many entries.
			theGlows[i].gameObject.SetActive(i == currentLevel);
			theSprites[i].color = newColor;
		}

		if (playersLevel == 4) {
			for (int i = 0; i < theGlows.Length; i++) {
				theGlows[i].gameObject.SetActive(true);
			}
		}
	}
}
