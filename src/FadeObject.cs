/*
 * Fades the renderer's material alpha from initialAlphaValue to targetAlphaValue once, after delay
 * seconds, with the chosen easing. Start applies the initial alpha first, so the object never
 * shows its stored alpha during the delay.
 */
using UnityEngine;

public class FadeObject : MonoBehaviour
{
    public float initialAlphaValue = 1f;

    public float targetAlphaValue = 1f;

    public float delay;

    public float duration = 1f;

    public LeanTweenType easeType;

    /// <summary>
    /// Cached at start, so SetValue changes only alpha and keeps the colour read then.
    /// </summary>
    private Color color;

    private void Start()
    {
        this.color = this.GetComponent<Renderer>().material.color;
        this.color.a = this.initialAlphaValue;
        this.GetComponent<Renderer>().material.color = this.color;
        this.Tween();
    }

    private void SetValue(float value)
    {
        this.color.a = value;
        this.GetComponent<Renderer>().material.color = this.color;
    }

    private void Tween()
    {
        LeanTween.value(this.gameObject, this.SetValue, this.initialAlphaValue, this.targetAlphaValue, this.duration).setEase(this.easeType).setDelay(this.delay);
    }
}
