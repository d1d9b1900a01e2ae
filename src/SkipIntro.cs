using System.Collections;
using UnityEngine;

public class SkipIntro : MonoBehaviour {

	public IntroHandler introScr;
	public UIPanel panelForAlpha;
	public float secondsBeforeDisappearing = 3;
	public float tweenAlphaTime = 2;

	void OnClick() {
		introScr.VideoPlaybackEnded ();
	}

	void OnEnable () {
		// Resets alpha so a re-shown button is fully visible before its timed fade.
		this.panelForAlpha.alpha = 1;
		StartCoroutine (this.WaitBeforeDissapear());
	}

	IEnumerator WaitBeforeDissapear () {
		yield return new WaitForSeconds (this.secondsBeforeDisappearing);
		// After the wait, fades the panel from 1 to 0 over tweenAlphaTime, then deactivates.
		LeanTween.value (this.gameObject, this.ChangeAlpha, 1f, 0f, tweenAlphaTime).setOnComplete (this.DisableButton);
	}

	public void DisableButton () {
		StopCoroutine (this.WaitBeforeDissapear());
		LeanTween.cancel (this.gameObject);
		this.gameObject.SetActive (false);
	}

	public void ChangeAlpha (float val) {
		this.panelForAlpha.alpha = val;
	}
}
