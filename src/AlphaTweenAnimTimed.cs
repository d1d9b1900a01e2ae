/*
 * Fades the material color in from zero alpha, holds it, and fades it out so the whole cycle lasts
 * totalTime seconds. Awake reads the starting color, and OnPoolCreate calls Animate. The fade-in
 * tween calls FadeOut when it completes, and the coroutine waits out the hold before starting the
 * fade-out tween.
 */
using UnityEngine;
using System.Collections;

public class AlphaTweenAnimTimed : MonoBehaviour 
{
	public float fadeInTime;
	public LeanTweenType fadeInEase;
	public float fadeOutTime;
	public LeanTweenType fadeOutEase;
	public float totalTime;
	public ColorName materialColorName = ColorName._TintColor;

	private Color initialColor; 
	private Coroutine alphaCoroutine;

	void Awake()
	{
		initialColor = GetComponent<Renderer>().material.GetColor(materialColorName.ToString());
	}

	[Beebyte.Obfuscator.Skip()]
	void OnPoolCreate()
	{
		Animate();
	}

	[Beebyte.Obfuscator.Skip()]
	void OnPoolRelease()
	{
		StopCoroutine(WaitForFadeOut());
		LeanTween.cancel(gameObject);
	}

	public void Animate()
	{
		StopCoroutine(WaitForFadeOut());
		// Alpha is set to 0 right away so the object starts hidden before the tween's first
		// update.
		UpdateAlpha(0);
		LeanTween.value(gameObject, UpdateAlpha, 0f, initialColor.a, fadeInTime).setEase(fadeInEase).setOnComplete(FadeOut);
	}

	private void UpdateAlpha(float alpha)
	{        
		GetComponent<Renderer>().material.SetColor(materialColorName.ToString(), new Color(initialColor.r, initialColor.g, initialColor.b, alpha));
	}
		
	private void FadeOut()
	{
		StartCoroutine(WaitForFadeOut());
	}
	private IEnumerator WaitForFadeOut()
	{
		// For example, with totalTime 4, fadeIn 1 and fadeOut 1, the wait is 2 seconds, and the
		// fade-out ends at 4 seconds.
		yield return new WaitForSeconds(totalTime - (fadeInTime + fadeOutTime));
		LeanTween.cancel(gameObject); // we must cancel the last alpha animation if there is one
		LeanTween.value(gameObject, UpdateAlpha, initialColor.a, 0f, fadeOutTime).setEase(fadeOutEase);
	}

	[Beebyte.Obfuscator.Skip()]
	public enum ColorName
	{
		_Color,
		_TintColor
	}
}
