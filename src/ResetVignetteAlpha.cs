/*
 * Each time the object is enabled, fades the vignette alpha from 0 to maximumAlpha over four
 * seconds with the chosen easing; disabling cancels the tween and sets alpha to 0.
 */
using UnityEngine;

public class ResetVignetteAlpha : MonoBehaviour
{
	public UITexture vignette;
	public LeanTweenType easing = LeanTweenType.linear;
	public float maximumAlpha = 0.5f;

	void OnEnable()
	{
		LeanTween.value(vignette.gameObject, 0, maximumAlpha, 4f).setEase(easing).setOnUpdate((float x)=>
			{
                vignette.alpha = x;
			});
	}

    void OnDisable()
    {
        LeanTween.cancel(vignette.gameObject);
        vignette.alpha = 0f;
    }
}
