using UnityEngine;
using System.Collections;

/// <summary>
/// Wiggle loop: tilt, swing to the mirrored angle nrOfTimes more, settle to zero, wait delay,
/// repeat.
/// </summary>
public class HandleButtonTweens : MonoBehaviour {

	private int counter;
	public Vector3 rotateTo = new Vector3(0, 0, 5f);
	public LeanTweenType easing1 = LeanTweenType.easeOutBack;
	public LeanTweenType easing2 = LeanTweenType.easeOutBack;
	public LeanTweenType easing3 = LeanTweenType.easeOutBack;
	public float tweenTime = 0.1f;
	public float delay = 2f;
	public int nrOfTimes = 2;

	void OnEnable () {
		this.Tween1 ();
	}

	public void Tween1 () {
		LeanTween.rotateLocal (this.gameObject, this.rotateTo, this.tweenTime).setEase (this.easing1).setOnComplete (Tween2);
	}

	public void Tween2 () {
		// Double duration because it travels twice the angle, from +rotateTo to -rotateTo.
		LeanTween.rotateLocal (this.gameObject, this.rotateTo * -1f, this.tweenTime * 2f).setEase (this.easing2).setOnComplete (Tween3);
	}

	public void Tween3 () {
		// With nrOfTimes 2 the button swings back and forth two extra times before settling;
		// counter resets for the next cycle.
		if (this.counter < this.nrOfTimes) {
			this.counter++;
			LeanTween.rotateLocal (this.gameObject, this.rotateTo, this.tweenTime * 2f).setEase (this.easing1).setOnComplete (this.Tween2);
		} else {
			this.counter = 0;
			LeanTween.rotateLocal (this.gameObject, Vector3.zero, this.tweenTime).setEase (this.easing1).setOnComplete (Tween4);
		}
	}

	public void Tween4 () {
		LeanTween.rotateLocal (this.gameObject, Vector3.zero, this.tweenTime).setEase (this.easing3).setOnComplete (this.ApplyDelay);
	}

	public void ApplyDelay () {
		// StartCoroutine fails on an inactive object, so the pause is skipped if the button was
		// hidden mid-tween.
		if (gameObject.activeSelf) {
			StartCoroutine (this.DelayBetweenTweens ());
		}
	}

	void OnDisable () {
		// Cancels tweens and zeroes rotation so the button reappears upright and restarts from
		// Tween1 on enable.
		LeanTween.cancel (this.gameObject);
		this.gameObject.transform.localEulerAngles = new Vector3 (0, 0, 0);
		StopAllCoroutines ();
	}

	IEnumerator DelayBetweenTweens () {
		yield return new WaitForSeconds (this.delay);
		OnEnable ();
	}
}
