using UnityEngine;

/// <summary>
/// The screen-edge vignette shown in a run; it fades out when the run ends or the menu opens.
/// </summary>
public class VignetteHandler : MonoBehaviour
{
    public static VignetteHandler instance;
    public UITexture vignette;
    public float fadeOutTime = 0.3f;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Stops any fade-in still running before fading out.
    /// </summary>
    public void HideVignette()
    {
        LeanTween.cancel(vignette.gameObject);
        TweenAlpha.Begin(vignette.gameObject, fadeOutTime, 0f);
    }
}
