/*
 * Colors a group of tab buttons so the selected one stands apart from the others. It runs on click
 * and, when buttonIsActiveOnEnable is set, on enable.
 */
using UnityEngine;

public class SwitchColors : MonoBehaviour {
	public SwitchColors[] buttonsGroup;
	public UISprite buttonSprite;
	public UISprite iconSprite;
	public UILabel title;
	public Color32 activeColor;
	public Color32 inactiveColor;
	public bool buttonIsActiveOnEnable;

	void OnEnable () {
		if (buttonIsActiveOnEnable) {
			ChangeColors(this);
		}
	}
	
	public void OnClick() {
		ChangeColors(this);
	}

	public void ChangeColors (SwitchColors selected) {
		// Using this component's colors, the selected entry gets activeColor on its button sprite
		// and inactiveColor on its icon and title, and the other entries get the reverse. Null
		// parts are skipped.
		for (int i = 0; i < buttonsGroup.Length; i++) {
			if (buttonsGroup[i] == selected) {
				if (buttonsGroup[i].iconSprite != null)
					buttonsGroup[i].iconSprite.color = inactiveColor;

				if (buttonsGroup[i].buttonSprite != null)
					buttonsGroup[i].buttonSprite.color = activeColor;

				if (buttonsGroup[i].title != null)
					buttonsGroup[i].title.color = inactiveColor;
			} else {
				if (buttonsGroup[i].iconSprite != null)
					buttonsGroup[i].iconSprite.color = activeColor;

				if (buttonsGroup[i].buttonSprite != null)
					buttonsGroup[i].buttonSprite.color = inactiveColor;

				if (buttonsGroup[i].title != null)
					buttonsGroup[i].title.color = activeColor;
			}
		}
	}

}
