/*
 * Highlights one button in a group: the clicked button, or one flagged active on enable, shows its
 * active sprite and every other group member shows its inactive sprite.
 */
using UnityEngine;

public class SwitchButtonSprite : MonoBehaviour
{
	public SwitchButtonSprite[] buttonsGroup;
	public UISprite activeSprite;
	public UISprite inactiveSprite;
	public bool buttonIsActiveOnEnable;
	
	void OnEnable ()
	{
		if (buttonIsActiveOnEnable) {
			ChangeColors (this);
		}
	}
	
	public void OnClick ()
	{
		ChangeColors (this);
	}
	
	public void ChangeColors (SwitchButtonSprite selected)
	{
		// If selected is not in buttonsGroup, every member is set inactive and the selected
		// button's sprites stay unchanged.
		for (int i = 0; i < buttonsGroup.Length; i++) {
			if (buttonsGroup [i] == selected) {
				buttonsGroup [i].activeSprite.gameObject.SetActive (true);
				buttonsGroup [i].inactiveSprite.gameObject.SetActive (false);
			} else {
				buttonsGroup [i].inactiveSprite.gameObject.SetActive (true);
				buttonsGroup [i].activeSprite.gameObject.SetActive (false);
			}
		}
	}
}
