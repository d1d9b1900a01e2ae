using UnityEngine;

/// <summary>
/// Draws the eye to a button: while enabled the button pulses in size.
/// </summary>
public class RippleSuggestion : MonoBehaviour
{
    public float pulseScale = 1.15f;
    public float pulseTime = 0.5f;

    void OnEnable()
    {
        LeanTween.scale(gameObject, Vector3.one * pulseScale, pulseTime).setEase(LeanTweenType.easeInOutSine).setLoopPingPong();
    }

    void OnDisable()
    {
        LeanTween.cancel(gameObject);
        transform.localScale = Vector3.one;
    }
}
