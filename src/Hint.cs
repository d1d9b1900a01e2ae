/*
 * Plays a hint animation on a UIPanel a set number of times. Animate resets the counters and
 * trail, starts one play with DoTween, and also starts the secondary hint. Each play ends in
 * Reset, which counts it and either plays again or calls Stop. Stop sets counter to -1, so any
 * later Reset from a finished tween or coroutine does nothing until Animate runs again.
 */
using UnityEngine;
using System.Collections;

public class Hint : MonoBehaviour
{
    [Beebyte.Obfuscator.Skip]
    public enum TypeOfTweeen
    {
        Alpha,
        Position,
        Ripple
    }

    public string hintID;
    public TypeOfTweeen tweenType;
    public float tweenPosTime = 1f;
    public float tweenRippleTime = 0.5f;
    public Vector3 to;
    public float delayBetween2Taps = 0.25f;
    public float delayBetween2Ripples = 0.8f;
    public int nrOfTimes = 2;
    public GameObject[] ripples;
    public UIPanel[] ripplePanels;
    public UIPanel panel;
    public LeanTweenType positionEasing = LeanTweenType.easeInCubic;
    public LeanTweenType rippleAlphaEasing = LeanTweenType.easeInCubic;
    public LeanTweenType rippleScaleEasing = LeanTweenType.easeOutCubic;
    public Vector3 initialRippleSize = new Vector3(0.5f, 0.5f, 0.5f);
    public Vector3 finalRippleSize = new Vector3(2f, 2f, 2f);
    public GameObject trail;
    public int trailWidth = 164;
    public float initialTrailSize;
    public float finalTrailSize;
    public float finalTrailLocation;
    public float alphaDip = 0.7f;
    public Hint secondaryTrigger;

    private Vector3 initialTrailPos;
    /// <summary>
    /// Plays finished so far; -1 marks the hint as stopped.
    /// </summary>
    private int counter = 0;
    private int rippleCounter = 0;

    void Awake()
    {
        if (this.trail != null)
        {
            this.initialTrailPos = this.trail.transform.localPosition;
        }
    }

    public void Animate()
    {
        this.counter = 0;
        this.rippleCounter = 0;
        if(this.trail != null)
        {
            this.trail.transform.localPosition = this.initialTrailPos;
        }
        DoTween();
        if (secondaryTrigger != null)
        {
            secondaryTrigger.Animate();
        }
    }

    void DoTween()
    {
        switch (this.tweenType)
        {
            // Dims the panel to alphaDip while the trail slides to finalTrailLocation; only the
            // move calls Reset, so this type requires a trail.
            case TypeOfTweeen.Position:
                this.panel.alpha = 1;
				LeanTween.value(gameObject, 1f, alphaDip, tweenPosTime).setEase(positionEasing).setOnUpdate((float x) => 
				{
					this.panel.alpha = x;
				});
                LeanTween.moveLocalX(trail, finalTrailLocation, tweenPosTime).setOnComplete(Reset);
                break;
            case TypeOfTweeen.Alpha:
                // Ping-pong with repeat 2 runs from 1 to alphaDip and back once.
                // setOnCompleteOnRepeat(false) makes Reset run only at the end, not after each
                // leg.
                LeanTween.value(gameObject, 1f, alphaDip, tweenPosTime).setRepeat(2).setLoopPingPong().setOnComplete(Reset).setOnCompleteOnRepeat(false).setOnUpdate((float x) =>
                {
					this.panel.alpha = x;
				});
                break;
            // Needs at least two entries in ripples and ripplePanels: the first ripple grows and
            // fades now, and the second follows in SecondRipple.
            case TypeOfTweeen.Ripple:
                this.panel.alpha = 1;
                this.rippleCounter = 0;
                this.ripples[rippleCounter].transform.localScale = this.initialRippleSize;

                LeanTween.scale(ripples[rippleCounter], this.finalRippleSize, this.tweenRippleTime).setEase(rippleScaleEasing);
                LeanTween.value(gameObject, 1f, 0, this.tweenRippleTime).setEase(rippleAlphaEasing).setOnUpdate((float x) =>
                {
					this.ripplePanels[0].alpha = x;
				});

                StartCoroutine(SecondRipple());
                break;
        }
    }

    IEnumerator SecondRipple()
    {
        rippleCounter++;
        this.ripples[rippleCounter].transform.localScale = this.initialRippleSize;
        yield return new WaitForSeconds(this.delayBetween2Taps);

        LeanTween.value(gameObject, 1f, 0, this.tweenRippleTime).setEase(rippleAlphaEasing).setOnUpdate((float x) =>
        {
			this.ripplePanels[1].alpha = x;
		});
        LeanTween.scale(ripples[rippleCounter], this.finalRippleSize, this.tweenRippleTime).setEase(rippleScaleEasing);
        // Waits out the rest of delayBetween2Ripples, so one ripple play lasts
        // delayBetween2Ripples; the defaults give 0.25 s, then 0.55 s.
        yield return new WaitForSeconds(this.delayBetween2Ripples - this.delayBetween2Taps);
        Reset();
    }

    void Reset()
    {
        // Ignores callbacks that arrive after Stop, such as the end of SecondRipple, which Stop
        // does not end.
        if (this.counter != -1)
        {
            this.counter++;
            if (this.tweenType == TypeOfTweeen.Position)
            {
                this.trail.transform.localPosition = this.initialTrailPos;
            }
            // Example: with nrOfTimes 2, the first Reset sets counter to 1 and replays, and the
            // second sets it to 2 and stops, so the hint plays nrOfTimes times.
            if (counter < nrOfTimes)
            {
                this.DoTween();
            }
            else
            {
                this.Stop();
            }
        }
    }

    /// <summary>
    /// Cancels all tweens on this object and its trail and marks the hint stopped.
    /// </summary>
    public void Stop()
    {
        if (this.trail != null)
        {
            LeanTween.cancel(this.trail);
            this.trail.transform.localPosition = this.initialTrailPos;
        }
        LeanTween.cancel(gameObject);
        this.panel.alpha = 0;
        this.counter = -1;
    }

    public void Hide()
    {
        // Only hides the panel; running tweens keep setting its alpha, so Stop is needed to end
        // the animation.
        this.panel.alpha = 0;
    }
}
