/*
 * Reveals the trail elements one at a time, each with a bounce-in scale tween. It then plays the
 * highscore sound and pulses the whole object. Hide deactivates every element, and Animate
 * restarts the sequence.
 */
using System.Collections;
using UnityEngine;

public class UITrail : MonoBehaviour
{
	public GameObject[] trailElements;

	public float stepDuration;

	private GameObject source;

	private Vector3 initialScale = new Vector3(0.05f, 0.0125f, 1f);

	public void Animate()
	{
		// Stopping a reveal still running and hiding first lets a repeated call restart the reveal
		// from an empty trail.
		base.StopAllCoroutines();
		this.Hide();
		base.StartCoroutine(this.AnimateProgressively());
	}

	public void Hide()
	{
		for (int i = 0; i < this.trailElements.Length; i++)
		{
			this.trailElements[i].SetActive(false);
		}
	}

	private IEnumerator AnimateProgressively()
	{
		int i = 0;
		while (i < this.trailElements.Length)
		{
			this.trailElements[i].SetActive(true);
			// Each element starts at 1% of its target scale, so it grows in from almost nothing.
			this.trailElements[i].transform.localScale = this.initialScale * 0.01f;
			LeanTween.scale(this.trailElements[i], this.initialScale, this.stepDuration).setEase(LeanTweenType.easeOutBack);
			// The wait equals the tween duration, so the next element starts as the previous one
			// finishes growing.
			yield return new WaitForSeconds(this.stepDuration);
			i++;
		}
		AudioManager.instance.PlayHighscore();
		// Ping-pong scaling to 1.2 times the size, repeated twice, gives a short pulse.
		LeanTween.scale(base.gameObject, base.transform.localScale * 1.2f, this.stepDuration).setEase(LeanTweenType.easeInQuad).setLoopPingPong().setRepeat(2);
		yield break;
	}
}
