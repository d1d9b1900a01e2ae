/*
 * Slides a token panel down and shows the icon for any token other than soulgems, and slides it
 * back up for soulgems. Enabling cancels running tweens and snaps the panel to upY so it starts
 * hidden.
 */
using UnityEngine;

public class SpecialTokenDropDown : MonoBehaviour
{
	public GameObject dropDownObject;
	public TokenIconController tokenIconController;
	public float downY;
	public float upY = 150;
	public float moveDownDuration = 1;
	public LeanTweenType moveDownEasetype;
	public float moveUpDuration = 1;
	public LeanTweenType moveUpEasetype;
	
	public void ShowTokenAmount (string tokenName)
	{
		// Equals throws if tokenName is null.
		if (tokenName.Equals ("Soulgems")) {
			Hide ();
		} else {
			DropDown ();
			tokenIconController.SetTokenIcon (tokenName);
		}
	}
	
	void OnEnable ()
	{
		LeanTween.cancel (dropDownObject);
		dropDownObject.transform.localPosition = new Vector3 (0, upY, 0);
	}
	
	void DropDown ()
	{
		LeanTween.moveLocalY (dropDownObject, downY, moveDownDuration).setEase (moveDownEasetype);
	}
	
	void Hide ()
	{
		LeanTween.moveLocalY (dropDownObject, upY, moveUpDuration).setEase (moveUpEasetype);
	}
}
